/// <summary>
/// L_CONTROL steers the player's fleet and R_CONTROL shoots.
/// </summary>
public enum AnalogType { L_CONTROL, R_CONTROL }
