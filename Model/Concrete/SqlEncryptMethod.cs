using Model.Abstract;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// Passwords are encrypted by the ERP database (pgcrypto's crypt with a Blowfish salt) and never leave it in clear.
    /// </summary>
    public class SqlEncryptMethod : SqlRepository, IEncryptMethod
    {
        public SqlEncryptMethod() : base(null, c => c.ERP) { }

        public string encrypt(string password)
        {
            return (string)scalar("SELECT crypt(@p0, gen_salt('bf'))", password);
        }

        public bool matches(string password, string encrypted)
        {
            return encrypted != null && (bool)scalar("SELECT crypt(@p0, @p1) = @p1", password ?? "", encrypted);
        }
    }
}
