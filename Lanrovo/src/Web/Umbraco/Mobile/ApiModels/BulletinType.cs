/*
 * Bulletin kinds numbered from 1, so a default zero matches no member.
 */
namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public enum BulletinType
    {
        Alert = 1,
        Information = 2,
        Reminder = 3
    }
}
