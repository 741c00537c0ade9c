namespace ClassLib
{
    /// <summary>
    /// A pair of values sent as a request body; it serializes as Item1 and Item2.
    /// </summary>
    public class t<T1, T2> : Tuple<T1, T2>
    {
        public t(T1 item1, T2 item2) : base(item1, item2)
        {
        }
    }
}
