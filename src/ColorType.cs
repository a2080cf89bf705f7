/// <summary>
/// Container colours: the five real colours are 0..4 (their names are material names), Type_Max
/// ends them; DarkGray, GreyBrown and Grey index extra children and materials.
/// </summary>
public enum ColorType
{
    Red = 0,
    Blue,
    Green,
    Yellow,
    Purple,
    Type_Max = 5,
    DarkGray = 5,
    GreyBrown = 6,
    Grey = 7,
    Count = 8
}
