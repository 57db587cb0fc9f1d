using System;
using System.ComponentModel;

// Creates a frame reader and listens for its frames, as a caller of the library would.
try
{
    FrameReader reader = new FrameReader();
    reader.AddFrameReceived((sender, e) => Console.WriteLine("Frame received, state " + e.GetFrame().GetState()));
    Console.WriteLine("Frame reader created; listening for frames.");
}
catch (LicenseException ex)
{
    Console.WriteLine("Licence check refused the frame reader: " + ex.Message);
    Console.WriteLine("Status of the unsigned licence: " + new NullSignatureInfo().GetStatusFlags());
}
