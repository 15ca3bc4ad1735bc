/*
 * Contract for particle effects that can be cleaned up on request.
 */
namespace ixvito
{

    public interface ICleanableParticle
    {
        void Clean();
    }
}
