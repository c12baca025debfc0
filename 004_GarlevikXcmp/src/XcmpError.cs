namespace Garlevik.Xcmp
{
  /// <summary>
  /// The codes that SiteSurvey's Constants give the XNL/XCMP errors.
  /// </summary>
  public enum XcmpError
  {
    UnknownError = -200,
    InvalidParameterError = -199,
    RadioAlreadyConnectedError = -198,
    ConnectionError = -197,
    NoReplyError = -196
  }
}
