/*
 * Stores a shared Random and has no behaviour beyond construction.
 */
using System;

namespace Belvalia.Npc
{
    public class RandomWalkNpc
    {
        Random random;

        public RandomWalkNpc(Random theRandom)
        {
            random = theRandom;
        }
    }
}
