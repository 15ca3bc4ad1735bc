/*
 * A group of values saved to the cloud together. In the save each value is an entry: its key, its
 * byte length, then its bytes. A subclass decides from the cloud's bytes whether they replace the
 * local values (OverrideValues, given each key's offset and length) and says when a value changes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cloud
{
    public abstract class DataBag
    {
        public abstract Dictionary<string, OverridableData> datas { get; }

        public abstract bool OverrideValues(byte[] data, Dictionary<string, int> offsets, Dictionary<string, int> lengths);

        public abstract void register_onchange(Action onchange);

        public byte[] ToBytes()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            foreach (KeyValuePair<string, OverridableData> pair in datas)
            {
                byte[] value = pair.Value.bytes;
                writer.Write(pair.Key);
                writer.Write(value.Length);
                writer.Write(value);
            }
            writer.Flush();
            return stream.ToArray();
        }

        // Reads where each key's bytes lie, then takes the cloud's values if OverrideValues says so.
        public void Merge(byte[] data)
        {
            var offsets = new Dictionary<string, int>();
            var lengths = new Dictionary<string, int>();
            var reader = new BinaryReader(new MemoryStream(data));
            while (reader.BaseStream.Position < data.Length)
            {
                string key = reader.ReadString();
                int length = reader.ReadInt32();
                offsets[key] = (int)reader.BaseStream.Position;
                lengths[key] = length;
                reader.BaseStream.Position += length;
            }

            if (!OverrideValues(data, offsets, lengths)) return;

            foreach (KeyValuePair<string, OverridableData> pair in datas)
            {
                if (offsets.ContainsKey(pair.Key))
                    pair.Value.Override(data, offsets[pair.Key], lengths[pair.Key]);
            }
        }
    }
}
