/// <summary>
/// The button sets for Msgbox.Instance.Show; Launch shows its reward message with OK.
/// </summary>
public enum MsgboxButtons { OK, YesNo }
