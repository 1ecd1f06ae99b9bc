/*
 * Exercises the static helpers on fixed inputs: the CPF, CNPJ and RG checks and formatting, the
 * CaldazoUtils text helpers, image loading from resources, and the two-way ConstantsList lookup.
 * None of the tests needs a database or any set-up.
 */
using System.Reflection;
using Caldazo.Text.Validators;
using TalnoZa;
using Xunit;

namespace Tests.Part003
{
    public class ValidatorsAndUtilsTests
    {
        [Fact]
        public void CpfCnpjAndRgAreCheckedAndFormatted()
        {
            string cpf = CPF.ToCpf(CaldazoUtils.ExtractNumbesOnly("123 456 789 01"));
            Assert.Equal("123.456.789-01", cpf);
            // The formatted value passes, but the same eleven digits without the mask fail, so
            // IsValid depends on the masked layout.
            Assert.True(CPF.IsValid(cpf));
            Assert.False(CPF.IsValid("12345678901"));
            Assert.True(CNPJ.IsValid("12.345.678/0001-90"));
            Assert.False(CNPJ.IsValid("12.345.678/0001"));
            Assert.True(RG.IsValid("1.234.567 8"));
            Assert.False(RG.IsValid("1234"));
        }

        [Fact]
        public void ShortCpfIsPaddedWithSpaces()
        {
            // Missing digits become spaces within the mask. "12345" fills 123.45, then leaves one
            // blank in the second group, three in the third and two after the dash.
            Assert.Equal("123.45 .   -  ", CPF.ToCpf("12345"));
        }

        [Fact]
        public void HashIgnoresLineBreaksAndTabs()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CaldazoUtils.GenerateHash("a\r\nb\tc"));
        }

        [Fact]
        public void AccentsAreFoldedAndSearchPatternsBuilt()
        {
            Assert.Equal("SAO JOAO ACAO", CaldazoUtils.RemoveAccents("São João ação"));
            // The dot is escaped, and the double space produces no empty alternative.
            Assert.Equal("(a\\.b|c)", CaldazoUtils.BuildPatternOr("a.b  c"));
            Assert.Equal("foo.+bar", CaldazoUtils.BuildPatternAnd("foo bar"));
            Assert.True(CaldazoUtils.IsDate("2008-12-05"));
            Assert.False(CaldazoUtils.IsDate("não é data"));
        }

        [Fact]
        public void ImageLoadsFromResourceAndMissingNameGivesNull()
        {
            Assembly lib = typeof(CaldazoUtils).Assembly;
            Assert.NotNull(CaldazoUtils.LoadImageFromResource(lib, "TalnoZa.res.Icons.MotionHiddenContainer.Grow.gif"));
            Assert.Null(CaldazoUtils.LoadImageFromResource(lib, "TalnoZa.res.Icons.None.gif"));
        }

        [Fact]
        public void ConstantsListLooksUpBothWays()
        {
            ConstantsList list = new ConstantsList(
                new ConstantsList.NameValue("Comprimido", 1),
                new ConstantsList.NameValue("Ampola", 2),
                new ConstantsList.NameValue("Ampola", 3));
            // The string "2" matches the stored integer 2.
            Assert.Equal("Ampola", list.GetNameByValue("2"));
            // With two "Ampola" entries, the name lookup returns the first value, 2.
            Assert.Equal(2, list.GetValueByName("Ampola"));
            Assert.Null(list.GetNameByValue(System.DBNull.Value));
            // The name lookup is case-sensitive, so the lower-case name finds nothing.
            Assert.Null(list.GetValueByName("ampola"));
            // Names keeps the duplicate entries in the order they were given.
            Assert.Equal(new[] { "Comprimido", "Ampola", "Ampola" }, list.Names);
        }
    }
}
