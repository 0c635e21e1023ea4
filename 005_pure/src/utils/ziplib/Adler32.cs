namespace pure.utils.ziplib
{
    ///
	/// Computes Adler32 checksum for a stream of data. An Adler32
	/// checksum is not as reliable as a CRC32 checksum, but a lot faster to
	/// compute.
	/// 
	/// The specification for Adler32 may be found in RFC 1950.
	/// ZLIB Compressed Data Format Specification version 3.3)
	/// 
	/// 
	/// From that document:
	/// 
	///      "ADLER32 (Adler-32 checksum)
	///       This contains a checksum value of the uncompressed data
	///       (excluding any dictionary data) computed according to Adler-32
	///       algorithm. This algorithm is a 32-bit extension and improvement
	///       of the Fletcher algorithm, used in the ITU-T X.224 / ISO 8073
	///       standard.
	/// 
	///       Adler-32 is composed of two sums accumulated per byte: s1 is
	///       the sum of all bytes, s2 is the sum of all s1 values. Both sums
	///       are done modulo 65521. s1 is initialized to 1, s2 to zero.  The
	///       Adler-32 checksum is stored as s2*65536 + s1 in most-
	///       significant-byte first (network) order."
	/// 
	///  "8.2. The Adler-32 algorithm
	/// 
	///    The Adler-32 algorithm is much faster than the CRC32 algorithm yet
	///    still provides an extremely low probability of undetected errors.
	/// 
	///    The modulo on unsigned long accumulators can be delayed for 5552
	///    bytes, so the modulo operation time is negligible.  If the bytes
	///    are a, b, c, the second sum is 3a + 2b + c + 3, and so is position
	///    and order sensitive, unlike the first sum, which is just a
	///    checksum.  That 65521 is prime is important to avoid a possible
	///    large class of two-byte errors that leave the check unchanged.
	///    (The Fletcher checksum uses 255, which is not prime and which also
	///    makes the Fletcher check insensitive to single byte changes 0 -
	///    255.)
	/// 
	///    The sum s1 is initialized to 1 instead of zero to make the length
	///    of the sequence part of s2, so that the length does not have to be
	///    checked separately. (Any sequence of zeroes has a Fletcher
	///    checksum of zero.)"
	/// 
	internal sealed class Adler32
    {
        private const int BASE = 65521;
        private const int NMAX = 5552;

        /// <summary>
        /// Continues a running checksum: pass 1 for a fresh start. A null buffer returns 1, the
        /// empty-data value, whatever adler was passed in.
        /// </summary>
        internal long adler32(long adler, byte[] buf, int index, int len)
        {
            if (buf == null)
            {
                return 1L;
            }

            // The low 16 bits hold s1 and the high 16 bits hold s2, so 1 decodes to s1 = 1, s2 =
            // 0.
            long s1 = adler & 0xffff;
            long s2 = (adler >> 16) & 0xffff;
            int k;

            while (len > 0)
            {
                // Reduction is deferred for up to NMAX bytes, the most that keeps s2 within 32-bit
                // unsigned range before the modulo. The sums here are long, so this limit is the
                // standard bound, not a long-overflow need.
                k = len < NMAX ? len : NMAX;
                len -= k;
                // Unrolled 16 bytes per pass. Masking with 0xff turns each signed-extended byte
                // value into 0..255.
                while (k >= 16)
                {
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    s1 += (buf[index++] & 0xff);
                    s2 += s1;
                    k -= 16;
                }

                // Handles the 1 to 15 bytes left over after the unrolled passes.
                if (k != 0)
                {
                    do
                    {
                        s1 += (buf[index++] & 0xff);
                        s2 += s1;
                    } while (--k != 0);
                }

                // After each block both sums are reduced mod 65521, so they stay below 2^16 and
                // fit the 16-bit fields.
                s1 %= BASE;
                s2 %= BASE;
            }

            // For example, "a" (97) from a start of 1 gives s1 = 98 and s2 = 98, so the result is
            // 98*65536 + 98.
            return (s2 << 16) | s1;
        }
    }
}
