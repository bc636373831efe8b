/*
 * Lists the products a Model can be built for; it has one member.
 */
namespace AldaLix
{
    public enum Products
    {
        PlanSharp
    }
}
