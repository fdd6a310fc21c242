namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Describe the results of a get function
    /// A function that retrieves information from a CU
    /// sets it in one of its members and than describes it 
    /// to the client using this deleget
    /// value is the explanation being delivered
    /// </summary>
    public delegate void FduGetResponseDelegate(int value);
}
