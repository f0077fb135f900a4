namespace Game.Framework.Systems
{
    using System;

    public static class CompressData
    {
        /// <summary>
        /// Envelope of a save: base64 of the LZF-compressed UTF8 json
        /// </summary>
        [Serializable]
        public class CompressJson
        {
            public string JsonData;
        }
    }
}
