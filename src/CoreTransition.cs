/// <summary>
/// Names six transition curves, each fixed to an integer from 0 to 5.
/// </summary>
public enum CoreTransition
{
    Linear = 0,
    In_Cubic = 1,
    Out_Cubic = 2,
    InOut_Cubic = 3,
    Out_Expo = 4,
    Out_Back = 5
}
