// Stand-in for CLZF2 (LZF compression): the LZF format - a control byte below 32 starts a run of control+1 literal
// bytes; a higher one is a back-reference of length (control >> 5) + 2 (7 adds a length byte) at distance
// ((control & 31) << 8) + next byte + 1 from the end of the output.
using System;
using System.Collections.Generic;
using System.IO;

public static class CLZF2
{
    const int HashBits = 14;
    const int MaxLiteral = 32;
    const int MaxDistance = 8192;
    const int MaxMatch = 264;

    public static byte[] Compress(byte[] input)
    {
        if (input == null) throw new ArgumentNullException(nameof(input));
        int n = input.Length;
        var output = new List<byte>(n + n / MaxLiteral + 1);
        var table = new int[1 << HashBits];
        int ip = 0, literalStart = 0;
        while (ip + 2 < n)
        {
            int h = Hash(input, ip);
            int candidate = table[h] - 1;
            table[h] = ip + 1;
            int distance = ip - candidate;
            if (candidate >= 0 && distance <= MaxDistance && input[candidate] == input[ip]
                && input[candidate + 1] == input[ip + 1] && input[candidate + 2] == input[ip + 2])
            {
                WriteLiterals(output, input, literalStart, ip);
                int length = 3, maxLength = Math.Min(MaxMatch, n - ip);
                while (length < maxLength && input[candidate + length] == input[ip + length]) length++;
                int code = length - 2, offset = distance - 1;
                if (code < 7) output.Add((byte)((code << 5) | (offset >> 8)));
                else { output.Add((byte)((7 << 5) | (offset >> 8))); output.Add((byte)(code - 7)); }
                output.Add((byte)offset);
                for (int k = ip + 1; k < ip + length && k + 2 < n; k++) table[Hash(input, k)] = k + 1;
                ip += length;
                literalStart = ip;
            }
            else ip++;
        }
        WriteLiterals(output, input, literalStart, n);
        return output.ToArray();
    }

    public static byte[] Decompress(byte[] input)
    {
        if (input == null) throw new ArgumentNullException(nameof(input));
        var output = new List<byte>(input.Length * 2);
        int ip = 0;
        while (ip < input.Length)
        {
            int control = input[ip++];
            if (control < MaxLiteral)
            {
                int count = control + 1;
                if (ip + count > input.Length) throw new InvalidDataException("LZF literal run past the end of the data");
                for (int i = 0; i < count; i++) output.Add(input[ip++]);
                continue;
            }
            int length = control >> 5;
            if (length == 7)
            {
                if (ip >= input.Length) throw new InvalidDataException("LZF length byte missing");
                length += input[ip++];
            }
            if (ip >= input.Length) throw new InvalidDataException("LZF offset byte missing");
            int from = output.Count - (((control & 31) << 8) + input[ip++] + 1);
            if (from < 0) throw new InvalidDataException("LZF back-reference before the start of the data");
            for (int i = 0; i < length + 2; i++) output.Add(output[from + i]);
        }
        return output.ToArray();
    }

    static int Hash(byte[] data, int i)
    {
        int v = (data[i] << 16) | (data[i + 1] << 8) | data[i + 2];
        return (int)(unchecked((uint)v * 2654435761u) >> (32 - HashBits));
    }

    static void WriteLiterals(List<byte> output, byte[] input, int start, int end)
    {
        while (start < end)
        {
            int count = Math.Min(MaxLiteral, end - start);
            output.Add((byte)(count - 1));
            for (int i = 0; i < count; i++) output.Add(input[start + i]);
            start += count;
        }
    }
}
