namespace Common.Models.Results
{
    /// <summary>
    /// Marker for free-form result data.
    /// </summary>
    public interface IResult
    {
    }
}
