/*
 * Decides whether cloud-saved classic progress should replace local progress by comparing the pack
 * counter first and the level counter only when the packs tie. The datas map is built on first
 * access and links the keys classicLevels and classicPacks to the local player-pref values.
 * OverrideValues uses the same keys to find the cloud ints in the byte array, and
 * register_onchange hooks one callback to both values.
 */
using Cloud;
using MyCollection;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyCollection {
    public class ClassicBagProgression : DataBag {

        Dictionary<string, OverridableData> _datas;
        public override Dictionary<string, OverridableData> datas {
            get {
                if(_datas == null)
                {
                    _datas = new Dictionary<string, OverridableData>();
                    _datas.Add("classicLevels", new OverridablePlayerPref(PlayerPrefData.instance.ClassicLevelProgression));
                    _datas.Add("classicPacks", new OverridablePlayerPref(PlayerPrefData.instance.ClassicPackProgression));
                }
                return _datas;
            }

        }

        public override bool OverrideValues(byte[] data, Dictionary<string, int> offsets, Dictionary<string, int> lengths) {

            // If either key is missing, the result is false and local progress is kept.
            if (offsets.ContainsKey("classicPacks") && offsets.ContainsKey("classicLevels")) {
                int cloudPackProgression = BitConverter.ToInt32(data, offsets["classicPacks"]);
                // For example, cloud packs 3 against local 2 return true without reading levels,
                // while cloud 2 against local 3 return false.
                if (cloudPackProgression > PlayerPrefData.instance.ClassicPackProgression.val) {
                    return true;
                }
                else if (cloudPackProgression == PlayerPrefData.instance.ClassicPackProgression.val) {
                    // On equal packs only a strictly higher level wins: 5 against 4 overrides, 4
                    // against 4 keeps local.
                    int cloudLevelProgression = BitConverter.ToInt32(data, offsets["classicLevels"]);
                    return cloudLevelProgression > PlayerPrefData.instance.ClassicLevelProgression.val;
                }
                return false;
            }
            return false;

        }

        public override void register_onchange(Action onchange) {
            PlayerPrefData.instance.ClassicPackProgression.addOnChange(onchange);
            PlayerPrefData.instance.ClassicLevelProgression.addOnChange(onchange);
        }
    }
}
