public sealed class ByteStreamReader {
    private byte[] _d;
    private int _s;
    private int _p;
    public ByteStreamReader(byte[] b) {
        if (b != null) {
            _d = b;
            _s = b.Length;
            _p = 0;
            return;
        }
        _d = null;
        _s = 0;
        _p = 0;
    }
    public string ReadString(int pLength) {
        if (pLength <= 0) {
            return "";
        }
        string result = System.Text.Encoding.ASCII.GetString(_d, _p, pLength);
        _p += pLength;
        return result;
    }
    public byte ReadByte() {
        byte result = _d[_p];
        _p++;
        return result;
    }
    public int ReadInt() {
        int result = ((int)_d[_p] | ((int)_d[_p + 1] << 8) | ((int)_d[_p + 2] << 16) | ((int)_d[_p + 3] << 24));
        _p += 4;
        return result;
    }
}

public sealed class ByteStreamWriter {
    private byte[] _d;
    private int _t;
    private int _p;

    public ByteStreamWriter() : this(0) {
    }

    public ByteStreamWriter(int pCapacity) {
        _d = new byte[pCapacity];
        _t = pCapacity;
        _p = 0;
    }

    private void EnsureCapacity(int v) {
        if (_p + v >= _t) {
            _t += ((v > 128) ? v : 128);
            System.Array.Resize(ref _d, _t);
        }
    }

    public void WriteByte(byte v) {
        EnsureCapacity(1);
        _d[_p] = v;
        _p++;
    }

    public void WriteInt(int v) {
        EnsureCapacity(4);
        _d[_p] = (byte)v;
        _d[_p + 1] = (byte)(v >> 8);
        _d[_p + 2] = (byte)(v >> 16);
        _d[_p + 3] = (byte)(v >> 24);
        _p += 4;
    }

    public void Write(byte[] pData, int pOfs, int pLen) {
        EnsureCapacity(pLen);
        System.Array.Copy(pData, pOfs, _d, _p, pLen);
        _p += pLen;
    }

    public void WriteString(string v) {
        byte[] array = System.Text.Encoding.ASCII.GetBytes(v);
        this.Write(array, 0, array.Length);
    }

    public byte[] ToArray() {
        byte[] array = new byte[_p];
        System.Array.Copy(_d, array, _p);
        return array;
    }
}
