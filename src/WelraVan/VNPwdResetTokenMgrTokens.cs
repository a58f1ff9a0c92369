using MqCenX20;

namespace WelraVan
{
    public partial class VNPwdResetTokenMgr
    {
        /// <summary>
        /// How many hours a password-reset token stays valid after the hour it was made in.
        /// </summary>
        private const int TOKEN_VALID_HOURS = 24;

        /// <summary>
        /// The tokens of the current hour and of the TOKEN_VALID_HOURS hours before it.
        /// </summary>
        private static string[] GetPossibleTokens(int iUserID, IMqCenApp oCenApp)
        {
            string[] aTokens = new string[TOKEN_VALID_HOURS + 1];
            for (int i = 0; i <= TOKEN_VALID_HOURS; i++)
            {
                aTokens[i] = Generate(iUserID, -i, oCenApp);
            }
            return aTokens;
        }
    }
}
