/*
 * This is the response envelope for the endpoint calls, holding a status flag, numeric error codes
 * and an untyped data payload.
 */
using System.Collections.Generic;

namespace Api.Models.Tawseel
{
    internal class ResponseModel
    {
        public bool Status { get; set; }
        public List<int> ErrorCodes { get; set; }
        public object Data { get; set; }
    }
}
