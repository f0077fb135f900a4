namespace QuestSystem
{
    // что считает квест: пройденные бои истории или славу арены
    public enum QuestCounter
    {
        StoryProgress,
        ArenaGlory
    }
}
