/*
 * Match kinds, numbered from 1: national, name, email, subject, message.
 */
namespace Draveza.ClassLib
{
    public enum MatchKind
    {
        NATIONAL = 1,
        NAME,
        EMAIL,
        SUBJECT,
        MESSAGE
    }
}
