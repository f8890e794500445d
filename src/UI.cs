/*
 * Drives the shop HUD. Each frame it shows treasury and plunder, eases a custom cursor toward the
 * mouse, and rocks that cursor while a waver is active. BuyItem and GatherGold take a price from
 * the treasury, hand an item to PlayerInput for placement, and remember the amount spent so
 * CancelBuying can refund it. BuyItem is refused while buying or gathering, but GatherGold only
 * while buying, so gathering can repeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour {
    public GameObject[] items;
    public int[] prices;

    public Text treasury,plunder;
    public Sprite[] cursors;
    public Image cursor;
    float cursorTargetZrot, cursorZrot;

    int lastPrice;
    bool buying, gatheringGold;
    protected AudioSource audio;
    public AudioClip buttonclick, error;
    void Start() {
        audio = GetComponent<AudioSource>();
    }
	void Update () {
        treasury.text = "$" + GameMaster.instance.goldTreasury;
        plunder.text = "Plunder: $" + GameMaster.instance.goldEarned;
        cursor.transform.position = Vector3.Slerp(cursor.transform.position, Input.mousePosition, Time.deltaTime * 10);

        if (PlayerInput.instance.activeWaver == null) {
            cursor.enabled = false;
        } else {
            cursor.enabled = true;

            // Closes 15 times deltaTime of the gap each frame, e.g. a quarter of the remaining
            // angle at 60 frames per second.
            cursorZrot += (cursorTargetZrot - cursorZrot) * 15 * Time.deltaTime;
            cursor.transform.rotation = Quaternion.Euler(0, 0, cursorZrot);
            
            cursorTargetZrot *= .55f;   //Cursor returns to center, slower.
        }


    }

    public void BuyItem(int which) {
        if (GameMaster.instance.goldTreasury >= prices[which] && !buying && !gatheringGold) {
            PlayerInput.instance.placingItem = items[which];

            GameMaster.instance.goldTreasury -= prices[which];
            lastPrice = prices[which];

            PlayerInput.instance.justClickedUiButton = true;
            PlayerInput.instance.activeWaver = null;

            audio.clip = buttonclick;
            audio.Play();
            buying = true;
        } else {
            audio.clip = error;
            audio.Play();
        }
    }

    public void CancelBuying(bool refund) {
        PlayerInput.instance.placingItem = null;
        // Gold in hand is cleared whether or not the spent gold is refunded.
        PlayerInput.instance.goldInHand = 0;

        if (refund) {
            GameMaster.instance.goldTreasury += lastPrice;
        }

        lastPrice = 0;

        buying = false;
        gatheringGold = false;
    }

    public void GatherGold() {
        if (GameMaster.instance.goldTreasury >= prices[2] && !buying) {
            PlayerInput.instance.goldInHand += prices[2];
            PlayerInput.instance.placingItem = items[2];

            GameMaster.instance.goldTreasury -= prices[2];
            // Adds rather than replaces, so the refund covers every gather: two gathers at a price
            // of 5 refund 10.
            lastPrice += prices[2];

            PlayerInput.instance.justClickedUiButton = true;
            PlayerInput.instance.activeWaver = null;

            audio.clip = buttonclick;
            audio.Play();

            gatheringGold = true;
        } else {
            audio.clip = error;
            audio.Play();
        }
    }

    public void WaveCursor(float dir) {
        // Update eases the rotation toward this angle in degrees while shrinking it back toward
        // zero.
        cursorTargetZrot = dir;
    }
}
