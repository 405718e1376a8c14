/*
 * Integration tests that run a Session against a ClrDevice on the loopback address. The
 * constructor starts the device on port 0 and copies the port it got into the session preferences
 * before Connect. It also records every received and sent transaction in two blocking queues
 * through the session events, and the tests wait on those queues. Dispose disconnects the session
 * before stopping the device. The tests cover TransID numbering and reply matching, the blocking
 * send and its timeout, the busy state of a stare measurement and its end through StopAll, and the
 * report of a dropped connection.
 */
using System;
using System.Collections.Concurrent;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Core;
using Ralronix.Stubs;
using Xunit;

namespace Ralronix.Tests.Comm
{
    /// <summary>
    /// A Session connected to the scanner stand-in on 127.0.0.1 at a free port.
    /// </summary>
    public class SessionTests : IDisposable
    {
        private readonly ClrDevice _device = new ClrDevice();
        private readonly Session _sess = new Session();
        /// <summary>
        /// The event handlers fill these queues, and the test thread blocks on them, so handlers
        /// and test need not run on the same thread.
        /// </summary>
        private readonly BlockingCollection<ClrTransaction> _received = new BlockingCollection<ClrTransaction>();
        private readonly BlockingCollection<ClrTransaction> _sent = new BlockingCollection<ClrTransaction>();

        public SessionTests()
        {
            // Port 0 lets the operating system choose a free port, so Port is read back only after
            // Start.
            _device.Start(0);
            _sess.Prefs.Port = _device.Port;
            _sess.OnReceivedTransaction += (s, e) => _received.Add(e.Txn);
            _sess.OnSentTransaction += (s, e) => _sent.Add(e.Txn);
            Assert.Equal(ClrError.CLR_S_OK, _sess.Connect("127.0.0.1"));
        }

        public void Dispose()
        {
            _sess.Disconnect();
            _device.Stop();
        }

        /// <summary>
        /// Next waits up to 5000 ms for each transaction and throws away any that do not match.
        /// Dropped transactions are gone for later calls, so a test must call Next in arrival
        /// order. The wait restarts after every non-matching arrival, so the total wait can exceed
        /// five seconds.
        /// </summary>
        private ClrTransaction Next(Func<ClrTransaction, bool> match)
        {
            ClrTransaction t;
            while (_received.TryTake(out t, 5000))
                if (match(t)) return t;
            throw new TimeoutException("no matching transaction");
        }

        /// <summary>
        /// Only azimuth and speed are set, and the other position fields keep what the
        /// TxnClrPosition constructor gives them.
        /// </summary>
        private static ClrTransaction<TxnClrPosition> Move(double rAz, double rSpeed)
        {
            ClrTransaction<TxnClrPosition> move = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_MOVE);
            move.Transaction.Az = rAz;
            move.Transaction.Speed = rSpeed;
            return move;
        }

        [Fact]
        public void RepliesComeUnderTheRequestsTransID()
        {
            ClrTransaction<TxnClrPosition> setPos = new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_POSCMD);
            setPos.Transaction.Set(3.25, 0.5, -0.25);
            int nTid = _sess.SendTxn(setPos);
            // The first send of a new session gets ID 1, and the GETPOS below gets 2, so IDs go up
            // by one per send.
            Assert.Equal(1, nTid);
            // Take blocks until OnSentTransaction has fired for the request.
            Assert.Equal(nTid, _sent.Take().TransID);
            ClrTransaction reply = Next(t => t.TransID == nTid);
            Assert.Equal(ClrCode.CLR_TD_POSCMD, reply.ClrCode);
            Assert.True(reply.Success);

            // The blocking form returns the reply itself: the position the stand-in now holds.
            ClrTransaction got = _sess.SendTxnBlock(new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_GETPOS));
            TxnClrPosition pos = Assert.IsType<ClrTransaction<TxnClrPosition>>(got).Transaction;
            Assert.Equal(2, got.TransID);
            // GETPOS returns the values POSCMD set, in Set's order of range, azimuth and
            // elevation.
            Assert.Equal(new[] { 3.25, 0.5, -0.25 }, new[] { pos.Range, pos.Az, pos.El });

            // A move of 1.5 rad at 0.1 deg/s is not answered within the timeout: null, and the
            // session is no longer busy with it.
            _sess.Prefs.BlockTimeout = 200;
            Assert.Null(_sess.SendTxnBlock(Move(1.5, 0.1)));
            Assert.False(_sess.IsBusy);
            // The timed-out move is still running on the device, and StopAll answers with a
            // positive transaction ID for the stop it sends.
            Assert.True(_sess.StopAll() > 0);
        }

        [Fact]
        public void BusyRefusesUntilTheFinalReplyAndStopAllEndsIt()
        {
            ClrTransaction<TxnClrMeasure> stare = new ClrTransaction<TxnClrMeasure>(ClrCode.CLR_TD_MEASCMD);
            stare.Transaction.TargetType = TargetType.TGT_STARE;
            int nTid = _sess.SendTxn(stare);
            Assert.True(nTid > 0);
            // SendTxn returns either a transaction ID or an error code cast to int. Here the stare
            // still holds the session, so GETPOS is refused.
            Assert.Equal((int)ClrError.CLR_E_ALREADY_BUSY, _sess.SendTxn(new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_GETPOS)));

            // Stare data and charts arrive under the stare's ID without ending it.
            Next(t => t.ClrCode == ClrCode.CLR_TD_STARESCANDATA && t.TransID == nTid);
            Next(t => t.ClrCode == ClrCode.CLR_TD_CHART && t.TransID == nTid);
            Assert.True(_sess.IsBusy);

            // The stop gets a fresh ID greater than the stare's, and STOPNOTIFY comes back under
            // that ID.
            int nStop = _sess.StopAll();
            Assert.True(nStop > nTid);
            Next(t => t.ClrCode == ClrCode.CLR_TD_STOPNOTIFY && t.TransID == nStop);
            // The final MEASCMD comes under the stare's own ID, and only after it does IsBusy
            // clear.
            ClrTransaction final = Next(t => t.ClrCode == ClrCode.CLR_TD_MEASCMD);
            Assert.Equal(nTid, final.TransID);
            Assert.Equal(TargetType.TGT_STARE, ((ClrTransaction<TxnClrMeasure>)final).Transaction.TargetType);
            Assert.False(_sess.IsBusy);
        }

        [Fact]
        public void ALostConnectionIsReported()
        {
            _device.DropClients();
            // Dropping the clients makes the session raise a synthetic ConnectionTimedOut
            // transaction carrying a TxnError.
            ClrTransaction lost = Next(t => t.ClrCode == ClrCode.ConnectionTimedOut);
            Assert.False(lost.Success);
            Assert.Equal(ClrError.CLR_E_NOCONNECTION, ((ClrTransaction<TxnError>)lost).Transaction.ErrorCode);
            Assert.False(_sess.Connection.Connected);
            // Once disconnected, SendTxn returns CLR_E_NOCONNECTION in place of an ID.
            Assert.Equal((int)ClrError.CLR_E_NOCONNECTION, _sess.SendTxn(new ClrTransaction<TxnClrPosition>(ClrCode.CLR_TD_GETPOS)));
        }
    }
}
