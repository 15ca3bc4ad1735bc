/// <summary>
/// Serializes single bytes, little-endian 32-bit integers and ASCII strings into a growing array,
/// and reads them back from a supplied array; each side advances a private position, so values must
/// be read in the order they were written.
/// </summary>
public sealed class ByteStreamReader {
    private byte[] _data;
    private int _size;
    private int _position;
    public ByteStreamReader(byte[] b) {
        if (b != null) {
            _data = b;
            _size = b.Length;
            _position = 0;
            return;
        }
        _data = null;
        _size = 0;
        _position = 0;
    }
    public string ReadString(int pLength) {
        // Zero or negative length returns empty and leaves the position unchanged.
        if (pLength <= 0) {
            return "";
        }
        string result = System.Text.Encoding.ASCII.GetString(_data, _position, pLength);
        _position += pLength;
        return result;
    }
    public byte ReadByte() {
        byte result = _data[_position];
        _position++;
        return result;
    }
    public int ReadInt() {
        // Bytes 01 02 00 00 give 513; a top byte of 0x80 or above makes the result negative.
        int result = _data[_position] | (_data[_position + 1] << 8) | (_data[_position + 2] << 16) | (_data[_position + 3] << 24);
        _position += 4;
        return result;
    }
}

public sealed class ByteStreamWriter {
    private byte[] _data;
    private int _capacity;
    private int _position;

    public ByteStreamWriter() : this(0) {
    }

    public ByteStreamWriter(int pCapacity) {
        _data = new byte[pCapacity];
        _capacity = pCapacity;
        _position = 0;
    }

    private void EnsureCapacity(int v) {
        // Growth is at least the requested count, or 128 if larger, so each write fits; from
        // capacity 0, WriteInt grows the array to 128.
        if (_position + v >= _capacity) {
            _capacity += ((v > 128) ? v : 128);
            System.Array.Resize(ref _data, _capacity);
        }
    }

    public void WriteByte(byte v) {
        EnsureCapacity(1);
        _data[_position] = v;
        _position++;
    }

    public void WriteInt(int v) {
        EnsureCapacity(4);
        _data[_position] = (byte)v;
        _data[_position + 1] = (byte)(v >> 8);
        _data[_position + 2] = (byte)(v >> 16);
        _data[_position + 3] = (byte)(v >> 24);
        _position += 4;
    }

    public void Write(byte[] pData, int pOfs, int pLen) {
        EnsureCapacity(pLen);
        System.Array.Copy(pData, pOfs, _data, _position, pLen);
        _position += pLen;
    }

    public void WriteString(string v) {
        byte[] array = System.Text.Encoding.ASCII.GetBytes(v);
        this.Write(array, 0, array.Length);
    }

    public byte[] ToArray() {
        // Copies just the written prefix, leaving spare capacity out.
        byte[] array = new byte[_position];
        System.Array.Copy(_data, array, _position);
        return array;
    }
}
