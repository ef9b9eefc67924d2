/*
 * A two-valued popup answer: No is 0 and yes is 1.
 */
namespace Games.Navigation.Panels
{
    public enum PopupResult
    {
        No = 0,
        yes = 1
    }
}
