/*
 * Keeps one board cell's flags and runs its fire pentagram. SetPentaOfFire shows the pentagram and
 * spikes and sets a turn timer. Each RefreshCell call lowers that timer, and when it reaches zero
 * the marks are hidden and the parent GameGenerator's PentagramFlamesHit is called with this
 * cell's point.
 */
using UnityEngine;
using Gamelogic.Grids;

public class WalkableNodeCell : MonoBehaviour
{
    public FlatHexPoint myFlatHexPoint;
    public int numberInGrid;

    public bool isWalkable, isOcupied, isLava, isEntrance, isEnding, isChest, isClose;

    public GameObject gameSprite;
    public GameObject rewardChest;
    public Sprite[] chestSprites;
    public GameObject gameTargetsPlayer;
    public GameObject pentagram, pentaspikes;

    private bool hasPentaOfFire = false;
    private int pentaOfFireTimer = 0;

    public bool GetHasPentaOfFire()
    {
        return hasPentaOfFire;
    }

    public int GetPentaOfFireTimer()
    {
        return pentaOfFireTimer;
    }

    public void SetPentaOfFire(int turns)
    {
        SetPentaOfFireShown(true);
        pentaOfFireTimer = turns;
    }

    public void RefreshCell()
    {
        if (hasPentaOfFire)
        {
            // For example, SetPentaOfFire(2) fires on the second RefreshCell call. A value of 0 or
            // less fires on the first call.
            pentaOfFireTimer--;
            if (pentaOfFireTimer <= 0)
            {
                SetPentaOfFireShown(false);
                transform.parent.GetComponent<GameGenerator>().PentagramFlamesHit(myFlatHexPoint);
            }
        }
    }

    private void SetPentaOfFireShown(bool value)
    {
        hasPentaOfFire = value;
        pentagram.SetActive(value);
        pentaspikes.SetActive(value);
    }
}
