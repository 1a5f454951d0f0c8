/*
 * Collects localized message texts from the database into a dictionary keyed by message-id name.
 * The match "__Phoenix" loads a fixed id list plus every id whose name starts with web_, skipping
 * ids whose lookup fails and logging their names at debug level; any other match is a
 * case-insensitive regular expression tested against every MessageIds name. Each lookup passes the
 * same eight literal placeholders {0} to {7} as arguments.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceStack.Logging;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;
using Enum = System.Enum;

namespace IXVEVO.GARROLOR.Service
{
	public class TrimMessages
	{
		/// <summary>
		/// Left null by the parameterless constructor and passed unchanged to every GetMessage
		/// call.
		/// </summary>
		private IXVEVO.GARROLOR.SDK.Database _database;
		public TrimMessages()
		{ }
		public TrimMessages(Database database)
		{
			_database = database;
		}
		public MessagesDictionary GetMessages(string match)
		{
			var paramaters = new string[] { "{0}", "{1}", "{2}", "{3}", "{4}", "{5}", "{6}", "{7}" };

			string[] srMissed = new string[0];
			MessagesDictionary messagesDictionary = new MessagesDictionary();

			if (match == "__Phoenix")
			{
				IXVEVO.GARROLOR.SDK.MessageIds[] msgIds = getPhoenixMessageIds();
				foreach (MessageIds msgId in msgIds)
				{
					try
					{
						messagesDictionary.Add(msgId.ToString(), IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(_database, msgId, paramaters));
					}
					catch (Services.Common.DatabaseConnectException)
					{
						// Connection failures abort the whole load instead of being recorded as a
						// missed message.
						throw;
					}
					catch (Exception ex)
					{
						// An exception with an empty message is swallowed without its id being
						// recorded.
						if (ex.Message.Length > 0)
						{
							// Grows the array by one slot per failed id.
							Array.Resize(ref srMissed, srMissed.Length + 1);
							srMissed[srMissed.Length - 1] = msgId.ToString();
						}
					}
				}
			}
			else
			{
				string[] srMessageIdList = Enum.GetNames(typeof(MessageIds));

				foreach (var messageName in srMessageIdList)
				{
					// For example, match "^web_" selects every name starting with web_; a pattern
					// that is not a valid regular expression makes Regex.IsMatch throw, and no
					// failure in this branch is caught.
					if (Regex.IsMatch(messageName, match, RegexOptions.IgnoreCase))
					{
						messagesDictionary.Add(messageName, IXVEVO.GARROLOR.SDK.TrimApplicationBase.GetMessage(_database, (MessageIds)Enum.Parse(typeof(MessageIds), messageName), paramaters));
					}
				}
			}

			// Only the __Phoenix branch fills srMissed, and the log entry is written only when
			// debug logging is on.
			if (srMissed.Length > 0)
			{
				string error = "These messages are duplicated ones or something else were wrong with them: ";
				foreach (var item in srMissed)
				{
					error += item + " ";
				}

				ILog logger = LogManager.GetLogger(typeof(TrimMessages));
				if (logger.IsDebugEnabled)
				{
					logger.Debug(error);
				}
			}
			return messagesDictionary;
		}

		/// <summary>
		/// web_* messages added automatically.
		/// </summary>
		public MessageIds[] getPhoenixMessageIds()
		{
			List<MessageIds> listResult = new List<MessageIds>()
			{
				(MessageIds)1104, (MessageIds)1699, (MessageIds)8856, (MessageIds)2176, (MessageIds)1408, (MessageIds)6612,
				(MessageIds)1183, (MessageIds)1309, (MessageIds)9427, (MessageIds)9426, (MessageIds)4095, (MessageIds)5603,
				(MessageIds)9827, (MessageIds)5597, (MessageIds)5103, (MessageIds)354, (MessageIds)10006, (MessageIds)1100,
				(MessageIds)5785, (MessageIds)3542, (MessageIds)3096, (MessageIds)2640, (MessageIds)4699, (MessageIds)1181,
				(MessageIds)2282, (MessageIds)9086, (MessageIds)6826, (MessageIds)629, (MessageIds)6923, (MessageIds)6762,
				(MessageIds)6924, (MessageIds)1122, (MessageIds)1174, (MessageIds)1077, (MessageIds)4622, (MessageIds)776,
				(MessageIds)3109, (MessageIds)1651, (MessageIds)2433, (MessageIds)1955, (MessageIds)1087, (MessageIds)2357,
				(MessageIds)2419, (MessageIds)5691, (MessageIds)5696, (MessageIds)490, (MessageIds)1117, (MessageIds)2182,
				(MessageIds)5469, (MessageIds)489, (MessageIds)625, (MessageIds)9402, (MessageIds)3434, (MessageIds)2002,
				(MessageIds)10553, (MessageIds)10689, (MessageIds)4813, (MessageIds)8703, (MessageIds)6608, (MessageIds)1991,
				(MessageIds)505, (MessageIds)5091, (MessageIds)1463, (MessageIds)9813, (MessageIds)1373, (MessageIds)1634,
				(MessageIds)2393, (MessageIds)5083, (MessageIds)2098, (MessageIds)2603, (MessageIds)9245, (MessageIds)431,
				(MessageIds)533, (MessageIds)2679, (MessageIds)2229, (MessageIds)770, (MessageIds)6788, (MessageIds)6787,
				(MessageIds)807
			};

			// Any fixed entry whose name starts with web_ throws, since those ids are appended
			// below and would appear twice.
			listResult.ForEach(msgId =>
			{
				if (Enum.GetName(msgId.GetType(), msgId).StartsWith("web_")) throw new Exception("This list should not contain web_* messages. web_* messages are added automatically. Remove web_* and try again. ");
			});

			// Appends every web_ name, in Enum.GetNames order, after the fixed entries.
			string[] srMessageIdList = Enum.GetNames(typeof(MessageIds));
			foreach (var messageName in srMessageIdList)
			{
				if (messageName.StartsWith("web_"))
				{
					listResult.Add((MessageIds)Enum.Parse(typeof(MessageIds), messageName));
				}
			}

			return listResult.ToArray();
		}
	}
}
