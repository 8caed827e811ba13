/*
 * Encrypt only forwards to HashFunctions.ComputeHashFromString, passing 0 rather than reserved.
 */
using System.Security.Cryptography;

public static class CipherHelper
{
    public static byte[] Encrypt( string input, StatusCode2 code, MaybeValue<TextEncoding> encoding, int reserved = 0 ) =>
        HashFunctions.ComputeHashFromString( input, code, encoding, 0 );
}
