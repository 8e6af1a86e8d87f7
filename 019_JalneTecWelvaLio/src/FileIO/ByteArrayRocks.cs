/*
 * Extension methods that find the first index of a byte sequence inside a byte array, searching
 * only its first size bytes from offset, or return -1.
 */
using System;

namespace JalneTec.WelvaLio.FileIO
{
    static class ByteArrayRocks
    {
        public static int Locate(this byte[] self, byte[] candidate, int offset = 0)
        {
            return self.Locate(candidate, self.Length, offset);
        }

        public static int Locate(this byte[] self, byte[] candidate, int size, int offset = 0)
        {
            if(size > self.Length)
                throw new ArgumentOutOfRangeException("Size is larger than self.Length");

            if(IsEmptyLocate(self, candidate, offset, size))
                return -1;

            // offset is an absolute index: with self {1,2,3,2,3}, candidate {2,3} and offset 2,
            // index 2 holds 3, index 3 matches, so 3 is returned.
            for(int i = offset; i < size; i++)
                if(IsMatch(self, i, candidate, size))
                    return i;
            return -1;
        }

        static bool IsMatch(byte[] array, int position, byte[] candidate, int size)
        {
            // Rejects any match that would run past size.
            if(candidate.Length > size - position)
                return false;
            for(int i = 0; i < candidate.Length; i++)
                if(array[position + i] != candidate[i])
                    return false;
            return true;
        }

        static bool IsEmptyLocate(byte[] array, byte[] candidate, int offset, int size)
        {
            return array == null || candidate == null || size == 0 || candidate.Length == 0 || candidate.Length > size + offset;
        }
    }
}
