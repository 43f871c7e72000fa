namespace DalsaVo
{
    /// <summary>
    /// Stands in for the controller maker's registration-code generator (MilaNix check codes), which
    /// is not part of this program. It produces no valid code: EnText returns blanks, which no
    /// trimmed check code can equal, so every code typed is refused.
    /// </summary>
    public class GenerateRegisterCode
    {
        public string EnText(string mac, int days)
        {
            return new string(' ', 4);
        }
    }
}
