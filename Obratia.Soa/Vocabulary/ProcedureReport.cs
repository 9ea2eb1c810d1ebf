/*
 * Describes a procedure's report output: a referenced report GUID, an optional drop-folder URI and
 * a token document that composes the file name. Evaluate expands the tokens through SoaTokenParser
 * with the given context. It then prefixes the drop folder's local path when one is set. Edits to
 * the token document are announced under the name "TokensDocument", not "ReportFileOutput", so
 * listeners must watch that string.
 */
using System;
using Obratia.Soa.Constants;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary.Tokens;
using Obratia.Soa.IO;
using System.IO;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Describes where and under which file name a procedure's report is written.
	/// </summary>
	[Serializable]
	[ XmlRoot ( "ProcedureReport", Namespace = Schema.VANTAGE_URI )]
    public partial class ProcedureReport : Document
	{
		private TokensDocument tokensDocument = null;
		private UriField reportPath = null;
		private Guid reportReference = Guid.Empty;

		public ProcedureReport()
		{
			// The default file name is the literal "Report_", then a Date token, then the literal
			// ".csv". The date text comes from the token parser.
			ReportFileOutput = new TokensDocument();
			ReportFileOutput.Tokens.Add ( new Literal { Value = "Report_" } );
			ReportFileOutput.Tokens.Add ( new Date() );
			ReportFileOutput.Tokens.Add ( new Literal { Value = ".csv" } );
		}

		[XmlAttribute ("report" , Namespace=Schema.VANTAGE_URI)]
		public Guid ReportReference
		{
			get
			{
				return reportReference;
			}
			set
			{
				// Only a real change of the GUID raises a notification.
				if ( reportReference == value ) return;

				reportReference = value ;
				OnPropertyChanged("ReportReference");
			}
		}


        /// <summary>
        /// Optional path to user's mapped drive that we're going to drop 
        /// our report into
        /// </summary>
        [ XmlElement ( "ReportPath" , Namespace = Schema.VANTAGE_URI ) ]
        public virtual UriField ReportPath
        {
            get
            {
                return reportPath;
            }
            set
            {
                reportPath = value;
            }
        }

		/// <summary>
		/// The composition tokens that represent the name of the file
		/// </summary>
		[ XmlElement ("TokensDocument" , Namespace = Schema.VANTAGE_URI ) ]
		public TokensDocument ReportFileOutput
		{
			get
			{
				return tokensDocument ;
			}
			set
			{
				tokensDocument = value ;
				// This setter has no equality check and notifies even when given null. The handler
				// is attached only to a non-null document.
				OnPropertyChanged("TokensDocument");

				if ( null == tokensDocument ) return ;

				tokensDocument.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(tokenDocument_PropertyChanged);
			}
		}

		private void tokenDocument_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged("TokensDocument");
		}

		public String Evaluate( Context context )
		{
			String dropPath = null;

            // The drop path is taken only when both the field and its URI are set. The URI's
            // LocalPath gives the file-system form.
            if (reportPath != null && reportPath.Value != null)
                dropPath = reportPath.Value.LocalPath;

			String result = SoaTokenParser.Instance.Parse( tokensDocument , context ) ;

			// A blank or whitespace drop path is treated as absent. Example: drop path C:\Reports
			// and parsed name Report_X.csv give C:\Reports\Report_X.csv. If the parsed name is
			// itself rooted, Path.Combine returns it unchanged.
			if ( String.IsNullOrWhiteSpace(dropPath)  == false ) 
				result = System.IO.Path.Combine ( dropPath , result ) ;

			return result ;
		}
	}
}
