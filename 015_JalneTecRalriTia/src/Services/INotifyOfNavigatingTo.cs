/*
 * Callback contract for view models reached by navigation; ShownAgain defaults to doing nothing.
 */
namespace JalneTec.RalriTia.Services;

public interface INotifyOfNavigatingTo
{
  void NavigatingTo(bool wasInDialog);

  void ShownAgain() {}
}
