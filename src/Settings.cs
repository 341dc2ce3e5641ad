/*
 * Serializable holder for a window's position and size, plus a name and an email.
 */
using System;

namespace Ukaz_Net_v2
{
        [Serializable]
    public class Settings
    {
        public int Top=0;
        public int Left = 0;
        public int Height = 0;
        public int Width = 0;
        public string Name = null;
        public string Email = null;
    }
}
