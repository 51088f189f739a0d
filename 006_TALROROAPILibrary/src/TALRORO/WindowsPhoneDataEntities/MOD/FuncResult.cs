namespace TALRORO.WindowsPhoneDataEntities.MOD
{
    /// <summary>The outcome of one API call: Result true on success, status the server's
    /// RETURN_STATUS, Description the text for the user, ObjValue the data.</summary>
    public class FuncResult<T>
    {
        public bool Result { get; set; }
        public string Description { get; set; }
        public int status { get; set; }
        public T ObjValue { get; set; }
    }
}
