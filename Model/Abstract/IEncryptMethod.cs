/*
 * Turns a password into its stored form, and checks a password against a stored form.
 */
namespace Model.Abstract
{
    public interface IEncryptMethod
    {
        string encrypt(string password);
        bool matches(string password, string encrypted);
    }
}
