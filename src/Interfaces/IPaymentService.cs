/*
 * Declares no members; PaymentService implements it and Program registers it.
 */
namespace API.Interfaces;

public interface IPaymentService
{
}
