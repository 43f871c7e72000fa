namespace DalsaVo
{
    /// <summary>
    /// A stored fingerprint template and the user it belongs to.
    /// </summary>
    public class FingerFinder
    {
        public int id { get; set; }

        public byte[] data { get; set; }
    }
}
