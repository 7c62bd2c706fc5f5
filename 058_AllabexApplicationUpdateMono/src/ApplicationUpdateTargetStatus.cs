/*
 * Serializable record of one update target's status: the target itself, when it was last checked,
 * the newer versions found for it and the current update operation state. The copy constructor
 * clones the target and copies the version list into a new list, so the copy can be changed
 * without touching the original.
 */
#region Using Directives

using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Allabex.ApplicationUpdate.Mono.Core;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
   /// <summary>
   /// KnownType names the derived target types that a data-contract serializer may meet in Target.
   /// </summary>
   [XmlType("updateTargetStatus", Namespace = "http://www.allabex.example/schemas/core")]
   [KnownType(typeof(WebApplicationUpdateTarget))]
   [KnownType(typeof(DatabaseUpdateTarget))]
   [KnownType(typeof(SmartApplicationUpdateTarget))]
   [KnownType(typeof(ApplicationServiceUpdateTarget))]
   [Serializable]
   public class ApplicationUpdateTargetStatus
   {
      #region Fields

      private List<string> m_availableRecentVersions;
      private ApplicationUpdateTarget _target;
      /// <summary>
      /// Stays DateTime.MinValue until a check time is assigned.
      /// </summary>
      private DateTime m_lastCheckingTime = DateTime.MinValue;
      private UpdateOperation _state;
      #endregion

      #region Constructors

      public ApplicationUpdateTargetStatus()
      {
      }

      public ApplicationUpdateTargetStatus(ApplicationUpdateTarget target, List<string> availableRecentVersions)
      {
         Target = target;
         AvailableRecentVersions = availableRecentVersions;
      }

      /// <summary>
      /// Создает копию экземпляра класса.
      /// </summary>
      /// <param name="other"></param>
      public ApplicationUpdateTargetStatus(ApplicationUpdateTargetStatus other)
      {
         Target = (ApplicationUpdateTarget)(other.Target == null ? null : other.Target.Clone());
         LastCheckingTime = other.LastCheckingTime;
         AvailableRecentVersions = other.AvailableRecentVersions == null ? null : new List<string>(other.AvailableRecentVersions);
      }

      #endregion

      #region Properties

      [XmlElement("target")]
      public ApplicationUpdateTarget Target
      {
         get { return _target; }
         set { _target = value; }
      }

      [XmlElement("lastChecking")]
      public DateTime LastCheckingTime
      {
         set { m_lastCheckingTime = value; }
         get { return m_lastCheckingTime; }
      }

      [XmlElement("availableVersions")]
      public List<string> AvailableRecentVersions
      {
         // The getter creates an empty list on first read, and the setter replaces null with an
         // empty list, so callers never see null here.
         get { return m_availableRecentVersions ?? (m_availableRecentVersions = new List<string>()); }
         set { m_availableRecentVersions = value ?? new List<string>(); }
      }

      [XmlElement("state")]
      public UpdateOperation State
      {
         get { return _state; }
         set { _state = value; }
      }

      [XmlIgnore]
      public string StateText
      {
         // Not serialized; the text is derived from State on every read.
         get { return TypeDescriptionHelper.GetDescription(State); }
      }

      #endregion
   }
}
