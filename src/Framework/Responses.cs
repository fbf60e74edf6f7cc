using System;
using System.Collections.Generic;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    /// <summary>
    /// The envelope every answer comes in. An error answer carries only the message.
    /// </summary>
    public class Response
    {
        public string Message { get; set; }
    }

    public class ResponseObject<T> : Response
    {
        public T Data { get; set; }
    }

    public class ResponseList<T> : Response
    {
        public List<T> Data { get; set; }
    }

    public class ResponsePagination<T> : Response
    {
        public Pagination<T> Data { get; set; }
    }

    /// <summary>
    /// Answer to a delete: Data is the id of what was deleted.
    /// </summary>
    public class ResponseDelete : Response
    {
        public Guid? Data { get; set; }
    }
}
