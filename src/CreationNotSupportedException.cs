/*
 * Exception for object types that cannot be created here; its message puts the caption of the
 * type's object definition, looked up in the given database, into a localized format string.
 */
using System;

using IXVEVO.GARROLOR.Framework.Services;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
	public class CreationNotSupportedException : NotSupportedException
	{
		private ObjectDef _odef;

		public override string Message
		{
			get
			{
				string message;
				if (_odef != null)
				{
					message = string.Format(Strings.Error_ObjectNotSupported, _odef.Caption);
				}
				else
				{
					message = base.Message;
				}
				
				return  message;
			}
		}

		public CreationNotSupportedException(Database database, BaseObjectTypes trimType)
		{
			_odef = new ObjectDef(trimType, database);
		}
	}
}
