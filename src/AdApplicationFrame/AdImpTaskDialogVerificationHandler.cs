using Autodesk.Internal.Windows;

  // Define the AdImpTaskDialogVerificationHandler class
  unsafe class AdImpTaskDialogVerificationHandler : ITaskDialogVerificationHandler
  {
    // Define the mpVerificationHandler field
    AdTaskDialogVerificationHandler* mpVerificationHandler;

    // Define the AdImpTaskDialogVerificationHandler constructor
    public AdImpTaskDialogVerificationHandler(AdTaskDialogVerificationHandler* pVerification)
    {
      mpVerificationHandler = pVerification;
    }

    // Define the GetVerificationHandler function
    public AdTaskDialogVerificationHandler* GetVerificationHandler()
    {
      return mpVerificationHandler;
    }
  }
