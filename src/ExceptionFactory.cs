/*
 * Delegate that builds an exception from a config section and a message packet.
 */
using System;

internal delegate Exception ExceptionFactory(ConfigSection section, MessagePacket packet);
