/// <summary>
/// The texts GUIController and GameController show.
/// </summary>
public static class Strings
{
    public static string playerWin = "You win!";
    public static string playerLose = "You lose!";
    public static string go = "GO!";
}
