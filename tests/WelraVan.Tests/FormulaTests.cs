using System;
using MqDBTools404;
using Xunit;

namespace WelraVan.Tests
{
    public class FormulaTests
    {
        /// <summary>
        /// A formula on the session's stores: patterns of tblFormulas by condition, defaults in settings 900/901,
        /// names unique in tblUser.
        /// </summary>
        private static MqFormula Formula(string sCondition, string sField = "tUserName", int iDefaultID = 900, int iDefaultReplaceID = 901)
        {
            MqCensusSessionCore oCore = Census.Open();
            MqFormula oFormula = new MqFormula();
            oFormula.Initialize((CMqDataStore)oCore.GetUsersDataStore().MQDataStore, (CMqDataStore)oCore.GetLicensesDataStore().MQDataStore);
            oFormula.PatternTable = "tblFormulas";
            oFormula.TableConditionField = "tCondition";
            oFormula.TablePatternField = "tFormula";
            oFormula.TablePatternReplaceField = "tFormulaReplace";
            oFormula.ConditionValue = sCondition;
            oFormula.DefaultFormulaID = iDefaultID;
            oFormula.DefaultFormulaReplaceID = iDefaultReplaceID;
            oFormula.UniquenessTable = "tblUser";
            oFormula.UniquenessField = sField;
            return oFormula;
        }

        [Fact]
        public void NamesAndEmailsResolveToTheFirstFreeCandidate()
        {
            MqFormula oNames = Formula("UserName");
            Assert.Equal("alee", oNames.ResolveFormula("Ann Lee"));
            // jsmith is taken: the first name's prefix widens.
            Assert.Equal("jasmith", oNames.ResolveFormula("Jane Smith"));
            // jsmith and JoSmith taken, josmith1 too: serials follow.
            Assert.Equal("josmith2", oNames.ResolveFormula("Jo Smith"));

            // No formula for "Email" in the table: the default settings give the e-mail formula.
            MqFormula oEmails = Formula("Email", "tEmailName");
            oEmails.IsEmail = true;
            Assert.Equal("josmith1@example.org", oEmails.ResolveFormula("Jo Smith"));
        }

        [Fact]
        public void UnevenPatternsAndMissingDefaultsThrow()
        {
            Exception oEx = Assert.Throws<Exception>(() => Formula("Broken").ResolveFormula("Ann Lee"));
            Assert.Equal("The amount of formulas and the amount of pattern replace criterias are different.", oEx.Message);

            oEx = Assert.Throws<Exception>(() => Formula("Email", iDefaultReplaceID: 0).ResolveFormula("Ann Lee"));
            Assert.Equal("The default formula was not passed correctly.", oEx.Message);
        }
    }
}
