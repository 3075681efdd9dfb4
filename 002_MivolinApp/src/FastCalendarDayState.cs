/*
 * Calendar day states; UnSelected is 0, so a new day starts unselected.
 */
namespace Mivolin.App
{
    public enum FastCalendarDayState
    {
        UnSelected,
        Selected,
        Disabled
    }
}
