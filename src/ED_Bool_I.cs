/// <summary>
/// Event that hands an int over and asks a yes or no back (P006: does this hit end the rally).
/// </summary>
public delegate bool ED_Bool_I(int value);
