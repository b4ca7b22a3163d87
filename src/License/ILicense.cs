/*
 * Abstract licence check: a derived class decides whether the licence is active.
 */
namespace License
{
    public abstract class ILicense
    {
        public abstract bool IsActive();
    }
}
