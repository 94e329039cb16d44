/// <summary>
/// The status given to Msgbox.Instance.Show; Launch's reward message passes Information.
/// </summary>
public enum MsgboxStatus { Information, Error }
