namespace GGBoosters
{
    // Имена входят в ключи PlayerPrefs ("BoostersType" + имя)
    public enum BoostersTypes
    {
        attack,
        block
    }
}
