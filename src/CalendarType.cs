/*
 * Lists the calendar entry kinds, numbered 1 to 3 starting at Homework.
 */
namespace torderex.edu.lb
{
    public enum CalendarType
    {
        Homework = 1,
        Schedule ,
        Holiday
    }
}
