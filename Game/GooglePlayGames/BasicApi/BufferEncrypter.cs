/*
 * Delegate type that takes an encrypt flag and a byte array and returns a byte array.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
