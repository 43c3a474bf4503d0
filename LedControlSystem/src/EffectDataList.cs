/*
 * A serializable container that gathers EffectData items in one public list, where Add appends
 * each one in order.
 */
using System;
using System.Collections.Generic;

namespace LedControl
{
    [Serializable]
    public class EffectDataList
    {
        public List<EffectData> EffectList = new List<EffectData>();

        public void Add(EffectData ed)
        {
            EffectList.Add(ed);
        }
    }
}
