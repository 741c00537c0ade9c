/*
 * Contract for a handler that reports whether it applies, then runs asynchronously.
 */
namespace POS.Contracts.Activation;

public interface IActivationHandler
{
    bool CanHandle();

    Task HandleAsync();
}
