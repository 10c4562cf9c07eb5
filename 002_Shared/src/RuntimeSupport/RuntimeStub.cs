/*
 * Provides empty initialisation entry points; Initialize and all the constructors run no code.
 */
using Shared;
using System.Security.Cryptography;

namespace RuntimeSupport{
    class RuntimeStub
    {



        static internal void Initialize()
        {
        }

        public RuntimeStub()
        {
        }

        static RuntimeStub()
        {
        }

        private static bool initialized;
    }
}
