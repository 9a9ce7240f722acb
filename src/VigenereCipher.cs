/*
 * Shifts each character code by the matching character of the repeating key, modulo 256. Encode
 * adds the shift and base64-encodes the UTF-8 bytes; Decode reverses both steps. Characters above
 * 255 do not survive the round trip, and the key must not be empty, because the modulo by
 * key.Length throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class VigenereCipher
{
    public static string Encode(string input, string key)
    {
        var inputBuffer      = new List<char>();
        for (int i = 0; i < input.Length; i++)
        {
            var keyChar = key[i % key.Length];
            // E.g. 65 + 67 = 132; UTF-8 writes such codes as two bytes, which is why Decode reads
            // the bytes back as UTF-8 before shifting.
            var resultChar = (char) ((input[i] + keyChar) % 256);
            inputBuffer.Add(resultChar);
        }
        return Convert.ToBase64String(new UTF8Encoding().GetBytes(inputBuffer.ToArray()));
    }

    public static string Decode(string input, string key)
    {
        input = new UTF8Encoding().GetString(Convert.FromBase64String(input));

        char keyChar, resultChar;
        var inputBuffer = new List<char>();
        for (int i = 0; i < input.Length; i++)
        {
            keyChar = key[i % key.Length];
            // Adding 256 keeps the difference non-negative before the modulo; e.g. 10 - 67 + 256 =
            // 199.
            resultChar = (char) ((256 + input[i] - keyChar) % 256);

            inputBuffer.Add(resultChar);
        }

        return string.Join(string.Empty, inputBuffer.Select(v => v.ToString()).ToArray());
    }
}
