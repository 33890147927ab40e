/*
 * A string-keyed dictionary that also implements IResult, with no added behavior.
 */
using System.Collections.Generic;

namespace Common.Models.Results
{
    public class Result : Dictionary<string, object>,
        IResult
    {
        public Result()
        {
        }
    }
}
