/// <summary>
/// Consent check states; NotChecked is zero, so it is the default value.
/// </summary>
public enum GdprState
{
    NotChecked = 0,
    NotEuCountry,
    Accepted,
    Rejected
}
