/*
 * Three notification kinds; since no values are given, they number 0, 1 and 2.
 */
namespace API.Helpers;

public enum NotificationType
{
    General,
    Booking,
    Payment
}
