/*
 * A single shared modal dialog that shows a message with either one OK button or Yes and No
 * buttons, and reports the choice through a callback. Each Show overload stores its callback and
 * picks the visible buttons, then calls SetVariables, which fills the text, enables the panel and
 * restarts the Open animation. The button handlers play a click, start the Close animation and
 * record which button was pressed. CloseMsgBox acts only on every second call, when it hides the
 * panel and passes the recorded choice to the stored callback. IsShow and IsClosing let other
 * scripts tell whether a box is open or still closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Timers;

public class Msgbox : MonoBehaviour
{
    //Static instance
    public static Msgbox Instance;    
    //Animator
    Animator anim;    
    //Texts fileds
    Text text;
    //Preferences fields   
    Button Ok;
    Button Yes;
    Button No;
    // Background
    Image Panel;

    // Transform
    Transform Info;
    // Colors
    Color ClError;
    Color ClInformation;

    //Main
    bool OnAction;
    //Variables
    [HideInInspector]
    public bool IsShow;
    [HideInInspector]
    public bool IsClosing;
    Action CallBackOk;
    Action<bool> CallBackYesNo;
    MsgBoxActions msgBoxAction;

    void Awake()
    {
        // Whichever instance wakes last becomes the shared one that other scripts reach through
        // Instance.
        Instance = this;
        SetReferences();
    }
    //Connecting to other game objects
    void SetReferences()
    {        
        //Animator
        anim = GetComponent<Animator>();
        //Transform
        Info = transform.FindChild("Info");
        //Text
        text = Info.FindChild("Text").GetComponent<Text>();
        //Preferences
        Ok = Info.FindChild("OK").GetComponent<Button>();
        Yes = Info.FindChild("Yes").GetComponent<Button>();
        No = Info.FindChild("No").GetComponent<Button>();        
        //Sprites
        Panel = GetComponent<Image>();
        //Colors
        ClInformation = Library.HexToColor("#A2F8008F");
        ClError = Library.HexToColor("#F843008F");        
    }    
    // Showing Msgbox    
    public void Show(string Message, MsgboxButtons msgboxButtons, MsgboxStatus msgboxStatus, Action Callback)
    {
        CallBackOk = Callback;
        // This overload shows only the OK button; the Error status colors it with ClError and any
        // other status with ClInformation.
        SetActiveBts(true, false, false);        
        if (msgboxStatus == MsgboxStatus.Error)
        {
            Ok.GetComponent<Image>().color = ClError;
        }
        else
        {
            Ok.GetComponent<Image>().color = ClInformation;
        }
        SetVariables(Message);        
    }
    public void Show(string Message, MsgboxButtons msgboxButtons, MsgboxStatus msgboxStatus)
    {
        Show(Message, msgboxButtons, msgboxStatus, null);        
    }
    public void Show(string Message, MsgboxButtons msgboxButtons, Action<bool> Callback)
    {
        CallBackYesNo= Callback;
        SetActiveBts(false, true, true);
        SetVariables(Message);        
    }
    void SetActiveBts(bool OnOk, bool OnYes, bool OnNo)
    {
        Ok.gameObject.SetActive(OnOk);
        Yes.gameObject.SetActive(OnYes);
        No.gameObject.SetActive(OnNo);
    }
    void SetVariables(string Message)
    {
        text.text = Message;
        SetActionMsgBox(true);        
        // Playing from normalized time 0 restarts Open from its beginning, even if the animator
        // was in the middle of Close.
        anim.Play("Open", 0, 0);
        IsShow = true;
    }
    void SetActionMsgBox(bool Set)
    {
        Panel.enabled = anim.enabled = Set;
        Info.gameObject.SetActive(Set);
    }
    // Action
    void CloseMsgBox()
    {        
        // The first call flips OnAction from false to true and does nothing else; the second flips
        // it back to false and finishes the close.
        OnAction = !OnAction;
        if (!OnAction)
        {
            SetActionMsgBox(OnAction);
            IsClosing = false;          
            switch (msgBoxAction)
            {
                case MsgBoxActions.Ok:                    
                    // The callback is copied and the field is cleared before it is invoked, so a
                    // callback that opens a new box, as Store's upgrade callback does, keeps the
                    // callback that the new box just stored.
                    Action ok = CallBackOk;
                    CallBackOk = null;
                    if (ok != null)
                        ok();
                    break;
                case MsgBoxActions.Yes:
                    Action<bool> yes = CallBackYesNo;
                    CallBackYesNo = null;
                    yes(true);
                    break;
                case MsgBoxActions.No:
                    Action<bool> no = CallBackYesNo;
                    CallBackYesNo = null;
                    no(false);
                    break;
            }
            msgBoxAction = MsgBoxActions.None;
        }
    }    

    // Not call this method
    //Buttons OnClidk
    public void BtOk()
    {
        OnClickClose();        
        msgBoxAction = MsgBoxActions.Ok;
    }
    public void BtYes()
    {
        OnClickClose();
        msgBoxAction = MsgBoxActions.Yes;
    }
    public void BtNo()
    {
        OnClickClose();
        msgBoxAction = MsgBoxActions.No;
    }
    void OnClickClose()
    {
        MainAudio.Instance.SoundClick();
        OnCloseMsgBox();
    }
    //Close Msgbox    
    public void OnCloseMsgBox()
    {
        // A close request while the box is already closing is ignored, so the Close animation is
        // not restarted.
        if (!IsShow)
            return;
        IsShow = false;
        IsClosing = true;
        // Close starts at 30 percent of its normalized length rather than at the beginning.
        anim.Play("Close", 0, .3f);
    }    
}
