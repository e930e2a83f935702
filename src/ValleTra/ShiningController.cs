/*
 * Shining effect control: start, stop, and UpdateShining returning a float each call.
 */
namespace ValleTra
{
    public interface ShiningController
    {
        void StartShining();

        void StopShining();

        float UpdateShining();
    }
}
