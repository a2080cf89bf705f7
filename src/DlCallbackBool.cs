/// <summary>
/// Callback told whether an ad, purchase or coin popup ended well.
/// </summary>
public delegate void DlCallbackBool(bool isBool);
