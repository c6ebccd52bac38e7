/*
 * Five operation kinds, numbered 0 to 4 in declaration order.
 */
namespace Shared.Data.ValueObjects;

public enum OperationType
{
    Incoming,
    Outgoing,
    Internal,
    External,
    Production
}
