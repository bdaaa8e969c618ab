using System;

namespace TBGFV_UNITY.Mono.Serialized.DataModel
{
    [Serializable]
    public class GraphicPack
    {
        /// <summary> The widget key of the graphic </summary>
        public string Name;

        public override string ToString()
        {
            return Name;
        }
    }
}
