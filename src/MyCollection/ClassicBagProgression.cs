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

        Dictionary<string, OverridableData> d;
        public override Dictionary<string, OverridableData> datas {
            get {
                if(d == null)
                {
                    d = new Dictionary<string, OverridableData>();
                    d.Add("classicLevels", new OverridablePlayerPref(PlayerPrefData.instance.ClassicLevelProgression));
                    d.Add("classicPacks", new OverridablePlayerPref(PlayerPrefData.instance.ClassicPackProgression));
                }
                return d;
            }

        }

        public override bool OverrideValues(byte[] datasss, Dictionary<string, int> offsets, Dictionary<string, int> lengths) {

            // If either key is missing, the result is false and local progress is kept.
            if (offsets.ContainsKey("classicPacks") && offsets.ContainsKey("classicLevels")) {
                int _classicPackProgression = BitConverter.ToInt32(datasss, offsets["classicPacks"]);
                // For example, cloud packs 3 against local 2 return true without reading levels,
                // while cloud 2 against local 3 return false.
                if (_classicPackProgression > PlayerPrefData.instance.ClassicPackProgression.val) {
                    return true;
                }
                else if (_classicPackProgression == PlayerPrefData.instance.ClassicPackProgression.val) {
                    // On equal packs only a strictly higher level wins: 5 against 4 overrides, 4
                    // against 4 keeps local.
                    int _classicLevelProgression = BitConverter.ToInt32(datasss, offsets["classicLevels"]);
                    bool overrideValues = (_classicLevelProgression > PlayerPrefData.instance.ClassicLevelProgression.val);
                    return overrideValues;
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
