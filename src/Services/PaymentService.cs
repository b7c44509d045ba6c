/*
 * Implements IPaymentService, which declares no members; Program registers it as scoped.
 */
using API.Interfaces;

namespace API.Services;

public class PaymentService : IPaymentService
{
}
