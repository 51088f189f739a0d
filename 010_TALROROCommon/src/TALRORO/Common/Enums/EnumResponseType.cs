namespace TALRORO.Common.Enums
{
    /// <summary>How a camera address answered a probe (FormAddIPCamera.getResponse).</summary>
    public enum EnumResponseType
    {
        /// <summary>The address serves pictures or a stream (or an ONVIF device service).</summary>
        OK = 0,
        /// <summary>Nothing usable there: refused, an HTTP error or not a picture.</summary>
        NOT_FOUND = 1,
        /// <summary>No answer in time.</summary>
        TIMEOUT = 2,
        /// <summary>The camera refused the user name or password.</summary>
        UNAUTHORIZED = 3
    }
}
