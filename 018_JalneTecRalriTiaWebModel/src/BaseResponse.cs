/*
 * Defines the response envelopes. Every type here except ListItem derives from BaseResponse, which
 * reports Success (true by default) and a TraceId read from the current Activity. ErrorResponse
 * sets Success to false and masks its texts through Sanitize in its two filled constructors. Item,
 * list, empty and save responses add their payloads, and the non-generic SaveResponse builds its
 * id, code and text from a BusinessObject.SaveData.
 */
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
  public class BaseResponse
  {
    public bool Success { get; set; } = true;

    /// <summary>
    /// Computed on each read from Activity.Current, so it is null when no activity is running; it
    /// has no setter, so System.Text.Json writes it but ignores it on input.
    /// </summary>
    public string TraceId => Activity.Current?.TraceId.ToString();
  }

  public class ErrorResponse : BaseResponse
  {
    /// <summary>
    /// Only clears Success, so HttpStatusCode and ErrorType stay null and their WhenWritingNull
    /// attributes skip them.
    /// </summary>
    public ErrorResponse()
    {
      Success = false;
    }

    /// <summary>
    /// A null message stays null through Sanitize's null-conditional calls, and ErrorType is left
    /// null and unwritten.
    /// </summary>
    public ErrorResponse(int httpStatusCode, string message = null)
    {
      Success = false;
      HttpStatusCode = httpStatusCode;
      ErrorText = message;

      Sanitize();
    }

    /// <summary>
    /// Takes the message and full type name from ex, which must not be null, then masks both;
    /// HttpStatusCode stays null, so no status code is written.
    /// </summary>
    public ErrorResponse(Exception ex)
    {
      Success = false;
      ErrorText = ex.Message;
      ErrorType = ex.GetType().FullName;

      Sanitize();
    }

    /// <summary>
    /// Replaces every case-insensitive "JalneTec" with seven asterisks. For example, "jalnetec.X
    /// failed" becomes "*******.X failed". Private setters keep these texts from being changed
    /// after this runs.
    /// </summary>
    private void Sanitize()
    {
      ErrorText = ErrorText?.Replace("JalneTec", "*******", StringComparison.OrdinalIgnoreCase);
      ErrorType = ErrorType?.Replace("JalneTec", "*******", StringComparison.OrdinalIgnoreCase);
    }
    
    /// <summary>
    /// Private setter, and only the integer constructor sets it, so it appears in the JSON only for
    /// responses built that way.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? HttpStatusCode { get; private set; }

    /// <summary>
    /// Has no ignore attribute, so it is written even when null.
    /// </summary>
    public string ErrorText { get; private set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string ErrorType { get; private set; }
  }

  public class EmptyResponse : BaseResponse
  {
    /// <summary>
    /// Optional note, left out of the JSON when null.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string Info { get; set; }
  }

  public class ItemResponse : BaseResponse
  {
    public ItemResponse()
    {
    }

    /// <summary>
    /// Data is typed object, so System.Text.Json serializes it by its runtime type.
    /// </summary>
    public ItemResponse(object data)
    {
      Data = data;
    }

    public object Data { get; set; }
  }

  public class ListItem
  {
    public ListItem()
    {
    }

    public ListItem(string key, string label, string value)
    {
      Key = key;
      Label = label;
      Value = value;
    }

    /// <summary>
    /// Leaves Label null.
    /// </summary>
    public ListItem(string key, string value)
    {
      Key = key;
      Value = value;
    }

    public string Key { get; set; }

    public string Label { get; set; }

    public string Value { get; set; }
  }

  public class ListResponse : BaseResponse
  {
    public ListResponse()
    {
    }

    /// <summary>
    /// Total is stored as passed, not counted from Data.
    /// </summary>
    public ListResponse(object data, int total)
    {
      Data = data;
      Total = total;
    }

    public object Data { get; set; }

    public int Total { get; set; }
  }

  /// <summary>
  /// The id and code of a saved item, with its created/modified text and any warnings the save
  /// raised.
  /// </summary>
  public class SaveResponse<T> : BaseResponse
  {
    /// <summary>
    /// Starts with an empty warning list, so a response can be built with Warnings = { ... }.
    /// </summary>
    public SaveResponse()
    {
      Warnings = new List<string>();
    }

    /// <summary>
    /// Unlike the parameterless constructor, this leaves Warnings null, so it is omitted from the
    /// JSON until a list is assigned; an empty list would still be written as [].
    /// </summary>
    public SaveResponse(T id, string code = null, string createdLastModifiedText = null)
    {
      Id = id;
      Code = code;
      CreatedLastModifiedText = createdLastModifiedText;
    }

    public T Id { get; set; }

    public string Code { get; set; }

    public string CreatedLastModifiedText { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<string> Warnings { get; set; }
  }

  public class SaveResponse : SaveResponse<int>
  {
    /// <summary>
    /// Takes Id, Code, Created and LastModified from saveData, which must not be null, and passes
    /// the two times and the time zone to DataEntity.CreatedLastModifiedText; Warnings stays null.
    /// </summary>
    public SaveResponse(BusinessObject.SaveData saveData, TimeZoneInfo timeZoneInfo) : base(saveData.Id, saveData.Code, BusinessObject.DataEntity.CreatedLastModifiedText(saveData.Created, saveData.LastModified, timeZoneInfo))
    {
    }
  }
}
