/// <summary>
/// Four named values, with None first, so a field of this type that is never set holds None.
/// </summary>
public enum MsgBoxActions { None, Ok, Yes, No }
