/*
 * Init sets the cipher type and key, and for type 1 it calls Reset, which builds the permutation
 * table from the key. Encode then XORs bytes in place with the keystream. It advances i, j and s
 * with each byte, so consecutive calls continue one stream, and bytes must be passed in stream
 * order for both ends to stay in step.
 */
namespace NetSocket
{
    // 连接字节流的对称加密。type 0：不加密；type 1：以密钥为种子的 RC4 流密码，
    // 加密与解密是同一运算，两端各用一个实例（发送一个、接收一个），每次连接从头开始（Reset）。
    public class Crypt
    {
        public int type;

        private byte[] key;
        private byte[] s = new byte[256];
        private int i;
        private int j;

        public bool Init(int type, MsgStream data, byte[] b)
        {
            this.type = type;
            if (type == 0)
                return true;
            if (type != 1)
                return false;
            // An explicit key b is used first; otherwise the key is the bytes written so far to
            // data. An empty key is rejected because Reset takes positions modulo its length.
            key = (b != null) ? b : data.OutByte();
            if (key.Length == 0)
                return false;
            Reset();
            return true;
        }

        public void Reset()
        {
            if (type != 1)
                return;
            for (int n = 0; n < 256; ++n)
                s[n] = (byte)n;
            int k = 0;
            for (int n = 0; n < 256; ++n)
            {
                // Key bytes repeat across the 256 steps: with a 5-byte key, step 7 uses key[2].
                k = (k + s[n] + key[n % key.Length]) & 0xFF;
                byte t = s[n]; s[n] = s[k]; s[k] = t;
            }
            i = 0;
            j = 0;
        }

        public void Encode(byte[] buf, int offset, int count)
        {
            if (type != 1)
                return;
            for (int n = offset; n < offset + count; ++n)
            {
                i = (i + 1) & 0xFF;
                j = (j + s[i]) & 0xFF;
                byte t = s[i]; s[i] = s[j]; s[j] = t;
                buf[n] ^= s[(s[i] + s[j]) & 0xFF];
            }
        }
    }
}
