/*
 * Signature for handlers of a lost surveyor connection, receiving the client and an exception.
 */
using System;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public delegate void SurveyorConnectionLostDelegate(SurveyorClient client, Exception ex);
}
