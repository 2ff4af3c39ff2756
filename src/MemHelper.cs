/*
 * Masks an int's BitConverter bytes with a repeating XOR key; since XOR undoes itself, GetInt
 * reapplies the same key to recover the value, and Add decodes, adds, then re-encodes.
 */
using System;

// An int held XOR-masked in a byte array.
public static class MemHelper
{
    public static byte[] GetBytes(int value, byte[] xor)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        // A null or empty key skips the loop, leaving the bytes unmasked.
        for (int i = 0; i < bytes.Length && xor != null && xor.Length > 0; i++) bytes[i] ^= xor[i % xor.Length];
        return bytes;
    }

    public static int GetInt(byte[] bytes, byte[] xor)
    {
        return BitConverter.ToInt32(GetBytes(BitConverter.ToInt32(bytes, 0), xor), 0);
    }

    public static void Add(ref byte[] bytes, int delta, byte[] xor)
    {
        bytes = GetBytes(GetInt(bytes, xor) + delta, xor);
    }
}
