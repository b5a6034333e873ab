// Stand-in for the licence component (AdxStoWThread.StoWThreadClass): a licence server that always refuses.
namespace AdxStoWThread
{
    public class StoWThreadClass
    {
        /// <summary>Registered: never.</summary>
        public bool Property3 => false;
        /// <summary>Activated: never.</summary>
        public bool Property4 => false;
        /// <summary>Licence information record: none.</summary>
        public string Property5 => string.Empty;
        /// <summary>Licence data: none.</summary>
        public string Property6 => string.Empty;
        /// <summary>Trial days left: none.</summary>
        public int Property7 => 0;

        /// <summary>Opens the product's licence record (product path, product code); nothing is found.</summary>
        public void Method1(string productPath, string productCode)
        {
        }

        /// <summary>Closes the licence record.</summary>
        public void Method3()
        {
        }
    }
}
