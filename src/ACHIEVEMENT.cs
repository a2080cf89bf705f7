/// <summary>
/// Achievements in text-sheet and API key order; COUNT and Count both end them.
/// </summary>
public enum ACHIEVEMENT
{
    CargoOperator,
    CargoExpert,
    CargoMaster,
    TankOperator,
    TankExpert,
    TankMaster,
    RubberOperator,
    RubberExpert,
    RubberMaster,
    CRANGOD,
    Purist,
    LuckyDraw,
    Mediator,
    Poker,
    Demolition,
    Extractor,
    DoItAgain,
    Lifeguard,
    ToTheMoon,
    HonkHonk,
    HarborFrenzy,
    COUNT,
    Count = COUNT
}
