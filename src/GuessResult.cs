/// <summary>
/// Guess outcome; Invalid is 0, so it is the default value.
/// </summary>
public enum GuessResult
{
    Invalid,
    Win,
    Lose
}
