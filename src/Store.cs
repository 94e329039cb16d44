/*
 * Character store page that lists each character as a child of the scroll view's Content, each
 * with a buy-or-select button and a level label, and lets the player unlock, select or upgrade
 * characters with Library coins. Purchases and upgrades are confirmed through Msgbox Yes/No
 * dialogs, and the pending name and cost stay in FormBuy until the callback runs. While the page
 * is open, Update auto-scrolls between the stops in PointReviewCharacters until any store action
 * calls CancelAutoReview. On close, ClosePage disables the animator, restores the scroll state
 * through ResetAutoReview and reopens the Buttons page.
 */
using UnityEngine.UI;
using UnityEngine;

public class Store : MonoBehaviour
{ 
    /// <summary>
    /// These fields are static, so the pending name and cost outlive the call that opened the
    /// dialog; each new buy or upgrade request overwrites them.
    /// </summary>
    static class FormBuy
    {
        public static string name ;
        public static int cost;
    }
    //Referne
    Animator anim;
    Buttons buttons;
    //UI
    Text Coins;
    ScrollRect scrollrect;
    //Objects
    Transform Content;
    //Public Variables
    public float[] PointReviewCharacters;
    public float WaitReview;
    float CountWaitTime;
    public float SpeedMoveCharacter;

    int CountIndexPoints = 1;
    bool IsOpen;
    bool IsCompleteOpen;
    bool IsCancelAutoReview = true;
    bool IsNextReview = true;
    bool FisrtReview = true;

    public Sprite GreenButton;
    public Sprite YellowButton;

    // Use this for initialization
    void Start () {
        // The false form of ActiveCharacter serves as a check and the true form unlocks, so Ssj
        // Goku is unlocked whenever the check fails.
        if (!Library.ActiveCharacter("Ssj Goku", false))
            Library.ActiveCharacter("Ssj Goku", true);

        anim = GetComponent<Animator>();
        buttons = transform.parent.FindChild("Buttons").GetComponent<Buttons>();
        //UI
        Coins = transform.FindChild("Coins").FindChild("Text").GetComponent<Text>();
        //Objects
        Content = transform.FindChild("ScrollRect").FindChild("Content");
        
        scrollrect = Content.transform.parent.GetComponent<ScrollRect>();

        SetActiveButtons(false);

        SetStateItems();
    }
    void Update()
    {
        // Auto-scroll starts out cancelled and runs only after OnOpen clears the flag.
        if (IsCancelAutoReview)
            return;
        CountWaitTime += Time.deltaTime;
        if (CountWaitTime >= WaitReview)
        {
            // CountIndexPoints starts at 1, so the first target is the second stop, and the array
            // needs at least two entries.
            float yPos = PointReviewCharacters[CountIndexPoints];
            // SpeedMoveCharacter weights the current position. With 0.9, each frame covers 10
            // percent of the remaining distance: moving from 1.0 toward 0.5, the position goes to
            // 0.95, then 0.905, and so on.
            scrollrect.normalizedPosition = Vector2.Lerp(new Vector2(0, yPos), scrollrect.normalizedPosition, SpeedMoveCharacter);
            float result = Mathf.Abs(scrollrect.normalizedPosition.y - yPos);
            // Once the position is within 0.001 of the stop, the stop counts as reached and the
            // wait timer restarts before the next move.
            if (result <= .001f)
            {
                CountWaitTime = 0;
                if (FisrtReview)
                {
                    FisrtReview = false;
                    WaitReview *= 2;
                }
              
                // The index bounces between the two ends; with three stops, the targets go 1, 2,
                // 1, 0, 1, 2 and so on.
                if (CountIndexPoints == 0)
                    IsNextReview = true;
                else if (CountIndexPoints == PointReviewCharacters.Length - 1)
                    IsNextReview = false;

                if (IsNextReview)
                    CountIndexPoints++;
                else
                    CountIndexPoints--;
            }
        }
    }
    public void CancelAutoReview()
    {
        IsCancelAutoReview = true;
    }
    void ResetAutoReview()
    {
        // A normalized y of 1 puts the scroll view back at its top.
        scrollrect.normalizedPosition = new Vector2(0, 1);
        CountIndexPoints = 1;
        CountWaitTime = 0;
        // A first stop never reached leaves OnOpen's halving to undo here.
        if (FisrtReview)
            WaitReview *= 2;
        IsNextReview = FisrtReview = true;
    }
    void ClosePage()
    {
        IsOpen = !IsOpen;
        if (!IsOpen)
        {
            anim.enabled = false;
            ResetAutoReview();
            buttons.OnOpen();
        }
    }
    void SetbtonOpen()
    {
        IsCompleteOpen = !IsCompleteOpen;
        SetActiveButtons(IsCompleteOpen);
    }


    void SetActiveButtons(bool set)
    {
        
        for(int i= 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            Button bt = child.GetComponent<Button>();

            if(bt)
                bt.interactable = set;
            int cc = child.childCount;
            if (cc != 0)
            {
                for (int j = 0; j < cc; ++j)
                {
                    Button bt2 = child.GetChild(j).GetComponent<Button>();
                    if (bt2)
                        bt2.interactable = set;
                }
            }
        }

    }
    /// <summary>
    /// Rewrites each item's level label. For unlocked characters it sets the button to a green
    /// Selected or a yellow Select; locked items keep their button text, which BuyorSelected reads
    /// as the price.
    /// </summary>
    void SetStateItems()
    {
        for (int i = 0; i < Content.childCount; ++i)
        {
            string name = Content.GetChild(i).name;
            Image img = Content.GetChild(i).FindChild("BuyorSelected").GetComponent<Image>();
            Text textsb = img.transform.FindChild("Text").GetComponent<Text>();
            Text textlev = img.transform.parent.FindChild("Level").GetComponent<Text>();
            textlev.text = "Level" + Library.LevelCharacter(name,-1);
            if (Library.ActiveCharacter(name, false))
            {
                if (Library.CurrentCharcter.Equals(name))
                {
                    img.sprite = GreenButton;
                    textsb.text = "Selected";
                } else
                {
                    img.sprite = YellowButton;
                    textsb.text = "Select";
                }
            }
        }
    }
    public void BuyorSelected(string name)
    {
        CancelAutoReview();
        MainAudio.Instance.SoundClick();
        // Clicking the character already in use only plays the click.
        if (Library.CurrentCharcter == name)
            return;
        if(Library.ActiveCharacter(name, false))
        {
            Library.CurrentCharcter = name;
            SetStateItems();
        }
        else
        {
            try
            {
                // The price comes from the locked item's button text with any $ removed, so $2500
                // gives 2500. A missing child or text that cannot be parsed lands in the catch.
                string itemUI = Content.FindChild(name).FindChild("BuyorSelected").FindChild("Text").GetComponent<Text>().text;
                int result = int.Parse(itemUI.Replace("$",string.Empty));
                if (Library.Coins < result)
                {

                    Msgbox.Instance.Show("You don't have enough coins to buy.",
                            MsgboxButtons.OK, MsgboxStatus.Error);
                    return;
                }
                // FormBuy is filled after Show returns; the dialog's callback runs only after a
                // button closes the box, so the values are in place by then.
                Msgbox.Instance.Show("Do you really want to buy!",
                                       MsgboxButtons.YesNo, CallbackBuyItems);
                FormBuy.cost = result;
                FormBuy.name = name;   
            } catch
            {
                Msgbox.Instance.Show("This character is not currently sold in this version.",
                                       MsgboxButtons.OK, MsgboxStatus.Error);
            }
        }
    }
    void CallbackBuyItems(bool IsYes)
    {
        if (!IsYes)
            return;
        Library.ActiveCharacter(FormBuy.name, true);
        Library.Coins -= FormBuy.cost;
        UpdateCoins();
        SetStateItems();
    }
    public void Upgrade(string name)
    {       
        CancelAutoReview();
        MainAudio.Instance.SoundClick();
        if (!Library.ActiveCharacter(name,false))
            return;
        int level = Library.LevelCharacter(name, -1);
        // Level 10 is the highest, and upgrades are refused at that level.
        if(level == 10)
        {
            Msgbox.Instance.Show("You upgraded to maximum.",
               MsgboxButtons.OK, MsgboxStatus.Information);
            return;
        }
        // The cost grows with the level: at level 3 an upgrade costs 3000 coins and the dialog
        // offers 15 percent damage.
        int result = level * 1000;
        if(Library.Coins < result)
        {
            Msgbox.Instance.Show("You do not have enough coins to upgrade.",
                   MsgboxButtons.OK, MsgboxStatus.Error);           
            return;
        }
        Msgbox.Instance.Show("Do you really want to pay " + result + " coins to increase " + level * 5 + "% damages?",
                                      MsgboxButtons.YesNo, CallbackUpgrade);
        FormBuy.name = name;
        FormBuy.cost = result;
    }
    void CallbackUpgrade(bool IsYes)
    {
        if (!IsYes)
            return;
        // Random.Range with ints excludes its upper bound, so this gives 1 to 10; values 5 to 10
        // succeed, which is a 60 percent chance.
        int rand = Random.Range(1, 11);

        if(rand > 4)
        {
            int v = Library.LevelCharacter(FormBuy.name,-1) + 1;
            Library.LevelCharacter(FormBuy.name, v);

            Msgbox.Instance.Show("Upgrade successfully.",
                                   MsgboxButtons.OK, MsgboxStatus.Information);
        } else
        {
            Msgbox.Instance.Show("Upgrade failed.",
                                   MsgboxButtons.OK, MsgboxStatus.Error);
        }
        


        // The cost is charged whether the upgrade succeeded or failed.
        Library.Coins -= FormBuy.cost;        
        UpdateCoins();
        SetStateItems();
    }
    public void OnClose()
    {
        CancelAutoReview();
        MainAudio.Instance.SoundClick();

        anim.Play("Close", 0, 0);
    }
    public void OnOpen()
    {
        // Halved on every open; Update doubles it back after the first stop, or ResetAutoReview
        // on close.
        WaitReview /= 2;

        IsCancelAutoReview = false;        
        anim.enabled = true;
        anim.Play("Open", 0, 0);  
        UpdateCoins();  

        IsCancelAutoReview = false;
    }
    void UpdateCoins()
    {
        // The 00 format pads the number to at least two digits, so 5 coins shows as 05.
        Coins.text = Library.Coins.ToString("00");
    }
}
