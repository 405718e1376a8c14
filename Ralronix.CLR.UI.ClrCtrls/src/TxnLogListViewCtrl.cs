using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Ralronix.CLR.Comm;
using Ralronix.CLR.Core;

namespace Ralronix.CLR.UI.ClrCtrls
{
	/// <summary>
	/// A ListView for displaying a log of sent and received transactions.
	/// When tied to a Session using the Session property, the appropriate
	/// transactions will be inserted into the list view automatically.
	/// </summary>
	public class TxnLogListViewCtrl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listViewTxns;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private Session _sess;

		/// <summary>
		/// Designer required variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// This list is used for telling which transactions should
		// not be displayed. The idea here is that we want to hide
		// common transaction types, such as keep alive, from the user.
		List<ClrCode> _arrCodesToIgnore = new List<ClrCode>();

		/// <summary>
		/// Creates a new TxnLogListViewCtrl.
		/// </summary>
		public TxnLogListViewCtrl()
		{
			InitializeComponent();
			// Sizes the Code column once at startup, since no Resize event may fire before the
			// control is first shown.
			listViewTxns_Resize( this, EventArgs.Empty );

			// These codes are filtered only for received transactions; sent ones are always
			// logged.
			_arrCodesToIgnore.Add( ClrCode.ConnectionTimedOut );
			_arrCodesToIgnore.Add( ClrCode.KeepAlive );
			_arrCodesToIgnore.Add( ClrCode.KeepAliveReply );
			_arrCodesToIgnore.Add( ClrCode.UpdateStatus );
			_arrCodesToIgnore.Add( ClrCode.QueryStatus );
		}

		/// <summary>
		/// Gets/sets the Session to log transactions for. The data members are
		/// copied into the listView's items when they are sent or received.
		/// </summary>
		public Session Session
		{
			get
			{
				return _sess;
			}
			set
			{
				// no need to do anything if the values are the same.
				if ( _sess == value )
					return;

				// Disconnect from the previous session, if one was set.
				if ( _sess != null )
				{
					// Removing a new delegate works because delegates compare equal by target and
					// method. Skipping this would let the old session keep adding rows here and
					// keep this control alive.
					_sess.OnReceivedTransaction -=
						new EventHandler<TxnEventArgs>( OnReceivedTransaction );
					_sess.OnSentTransaction -=
						new EventHandler<TxnEventArgs>( OnSentTransaction );
					_sess.Connection.OnConnect -=
						new EventHandler( OnConnect );
				}

				_sess = value;

				// Connect events for the new session
				if ( _sess != null )
				{
					_sess.OnReceivedTransaction +=
						new EventHandler<TxnEventArgs>( OnReceivedTransaction );
					_sess.OnSentTransaction +=
						new EventHandler<TxnEventArgs>( OnSentTransaction );
					_sess.Connection.OnConnect +=
						new EventHandler( OnConnect );
				}
			}
		}

		/// <summary>
		/// Called when the Session connects to a different SSP. This clears
		/// the lists view items.
		/// NOTE: This method may be called from a thread other than the
		/// main GUI thread. As a result, it may need to use the Invoke
		/// method.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">Info about the event.</param>
		void OnConnect( Object sender, EventArgs e )
		{
			// BeginInvoke queues this same handler on the GUI thread without blocking the caller.
			// There InvokeRequired is false, so the else branch runs.
			if ( this.InvokeRequired )
				this.BeginInvoke( new EventHandler( OnConnect ),
					new Object[]{ sender, e } );
			else
				listViewTxns.Items.Clear();
		}

		/// <summary>
		/// Called when the session receives a transaction.
		/// NOTE: This method may be called from a thread other than the
		/// main GUI thread. As a result, it may need to use the Invoke
		/// method.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">Info about the event.</param>
		void OnReceivedTransaction( object sender, TxnEventArgs e )
		{
			// Invoke if this isn't the main GUI thread.
			if ( this.InvokeRequired )
				this.BeginInvoke(
					new EventHandler<TxnEventArgs>( OnReceivedTransaction ),
					new Object[]{ sender, e } );
			else
			{
				// Filtering happens after marshalling, so ignored transactions still cost one
				// GUI-thread post each.
				if ( _arrCodesToIgnore.Contains( e.Txn.ClrCode ) )
					return;
				AddListItem( e.Txn, false );
			}
		}

		/// <summary>
		/// Called when the session sends a transaction.
		/// NOTE: This method may be called from a thread other than the
		/// main GUI thread. As a result, it may need to use the Invoke
		/// method.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">Info about the event.</param>
		void OnSentTransaction( object sender, TxnEventArgs e )
		{
			// Invoke if this isn't the main GUI thread.
			if ( this.InvokeRequired )
				this.BeginInvoke(
					new EventHandler<TxnEventArgs>( OnSentTransaction ),
					new Object[]{ sender, e } );
			else
				AddListItem( e.Txn, true );
		}

		/// <summary>
		/// Clears all items from the list view.
		/// </summary>
		public void Reset()
		{
			// Unlike the event handlers, this does not marshal, so call it on the GUI thread.
			listViewTxns.Items.Clear();
		}

		/* % AddListItem *************************************************/
		/// <summary>
		//	Adds a new item to the listview that corresponds to the
		//	indicated transaction.
		/// </summary>
		/// <param name="txn">The transaction to use.</param>
		private void AddListItem( ClrTransaction txn, bool bSent )
		{
			// Sub-item order must match the column order: Txn#, Status, Code, Direction.
			ListViewItem item = new ListViewItem();
			item.Text = txn.TransID.ToString();
			item.SubItems.Add( txn.Success ? "Success" : "Failure" );
			item.SubItems.Add( txn.ClrCode.ToString() );
			item.SubItems.Add( ( bSent ? "Sent" : "Received" ) );
			// Add returns the inserted item, whose Index then scrolls the newest row into view.
			item = listViewTxns.Items.Add( item );

			listViewTxns.EnsureVisible( item.Index );
		}

		/// <summary>
		/// Called when the control is resized, so that it can redo the layout.
		/// This makes the last column extend all the way to the right edge
		/// of the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listViewTxns_Resize( object sender, EventArgs e )
		{
			// Uses the control's Width. Index 2 is the Code column, so this must stay in sync with
			// the designer column order. Example: Width 350 minus 70, 63 and 21 leaves 196, less
			// the Status width.
			listViewTxns.Columns[ 2 ].Width =
				Width
				- listViewTxns.Columns[ 0 ].Width
				- listViewTxns.Columns[ 1 ].Width
				- listViewTxns.Columns[ 3 ].Width
				- 21; // 21 pixels for a scrollbar, if needed
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never assigned in InitializeComponent, so base.Dispose disposes the
			// list view.
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewTxns = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewTxns
			// 
			this.listViewTxns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4});
			this.listViewTxns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewTxns.FullRowSelect = true;
			this.listViewTxns.Location = new System.Drawing.Point(0, 0);
			this.listViewTxns.Name = "listViewTxns";
			this.listViewTxns.Size = new System.Drawing.Size(350, 100);
			this.listViewTxns.TabIndex = 0;
			this.listViewTxns.UseCompatibleStateImageBehavior = false;
			this.listViewTxns.View = System.Windows.Forms.View.Details;
			this.listViewTxns.Resize += new System.EventHandler(this.listViewTxns_Resize);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Txn#";
			this.columnHeader1.Width = 70;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Status";
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Code";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Direction";
			this.columnHeader4.Width = 63;
			// 
			// TxnLogListViewCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listViewTxns);
			this.MinimumSize = new System.Drawing.Size(350, 100);
			this.Name = "TxnLogListViewCtrl";
			this.Size = new System.Drawing.Size(350, 100);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
