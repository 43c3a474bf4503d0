/*
 * Declares a void callback delegate that carries one integer type code.
 */
namespace LedControlSystem
{
    public delegate void FormEvent(int type);
}
