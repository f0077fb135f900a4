namespace PrilaVo
{
    // Языки приложения: имена совпадают со значениями XLocalization.language
    public class AppInfo
    {
        public enum LANGUAGE
        {
            Russian,
            English,
            German,
            French,
            Italian,
            Spanish
        }
    }
}
