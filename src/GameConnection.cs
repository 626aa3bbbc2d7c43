/*
 * Delegate types for connection callbacks: server messages, user join and leave arguments, thrown
 * exceptions, and a completed connection.
 */
using UnityEngine;
using Irc;
using System;

public delegate void ServerMessage( string message );
public delegate void UserJoined( UserJoinedEventArgs userJoinedArgs );
public delegate void UserLeft( UserLeftEventArgs userLeftArgs );
public delegate void ExceptionThrown( System.Exception exeption );
public delegate void Connected();
