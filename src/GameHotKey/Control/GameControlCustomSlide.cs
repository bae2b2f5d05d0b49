/*
 * Holds an empty class whose constructor ignores the given GameControlMode.
 */
namespace EvlaZo.GameHotKey.Control
{
    public class GameControlCustomSlide
    {
        public GameControlCustomSlide(GameControlMode controlMode)
        {

        }
    }
}
