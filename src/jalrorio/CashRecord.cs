namespace jalrorio
{
    /// <summary>
    /// The last cash-out as the record window shows it: date text, amount and order id.
    /// </summary>
    public class CashRecord
    {
        public string cashDate;
        public int cashNum;
        public string cashID;
    }
}
