    /*
     * Checks byte replies from a device against the request that caused them, using a
     * ProtocolBytesObject that carries the trigger byte sequence, the expected trigger position,
     * the detected device type and an error field. CheckResponseTriggerPosition locates the
     * trigger. CheckResponseContent uses that position to accept, trim or reject a reply according
     * to the request's first byte. UpdateTriggerPosition reads the device name from a
     * configuration-memory reply and stores the trigger position that CheckResponseTriggerPosition
     * then demands.
     */
    namespace Commander.Core.Protocol.Models.RC {
        using System;
        using Melvato.Core.Common.Helpers.ByteArray;

        public class RCProtocol {
            /// <summary>
            /// With TriggerPosition below 0, the first occurrence anywhere counts; otherwise the
            /// trigger must occur exactly at TriggerPosition. With 128, a 129-byte reply whose
            /// trigger is at index 128 returns 128, while a trigger found only at 50 gives -1. A
            /// null reply, or one shorter than TriggerPosition, gives -1.
            /// </summary>
            public static int CheckResponseTriggerPosition(ProtocolBytesObject protocol, Byte[] response) {
                if (response != null) {
                    if (protocol.TriggerPosition > -1) {
                        if (response.Length < protocol.TriggerPosition) {
                            return -1;
                        }
                        Int32 tp = -1;
                        // Scans occurrence by occurrence; the loop stops on a match at the wanted
                        // index, on no further occurrence (IndexOf gives -1), or when the start
                        // would pass the end.
                        while ((response.Length > (tp + 1)) && (!tp.Equals(protocol.TriggerPosition))) {
                            tp = ArrayOperation.IndexOf(ref response, protocol.Trigger, tp + 1, response.Length - tp + 1);
                            if (tp < 0) {
                                break;
                            }
                        }
                        if (tp.Equals(protocol.TriggerPosition)) {
                            return tp;
                        }
                        return -1;
                    } else {
                        return ArrayOperation.IndexOf(ref response, protocol.Trigger);
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the accepted reply, possibly trimmed, or null. Null without setting
            /// protocol.Error means no reply, no trigger or an empty request; null from the switch
            /// comes with Error set to ResponseContentWrong.
            /// </summary>
            public static Byte[] CheckResponseContent(ProtocolBytesObject protocol, Byte[] response, Byte[] request) {
                if (response != null) {
                    Int32 pos = CheckResponseTriggerPosition(protocol, response);
                    if (pos < 0) {
                        // Trigger nicht gefunden
                        return null;
                    }
                    if (request == null || request.Length < 1) {
                        return null;
                    }
                    // Accepts the reply as soon as the trigger is found if the toggle-interface
                    // byte pair appears anywhere in the request, before the first-byte switch is
                    // reached.
                    if (ArrayOperation.IndexOf(ref request, RCProtocolConstants.COMMAND_TOGGLEINTERFACE) > -1) {
                        return response;
                    } 
                    switch (request[0]) {
                        case RCProtocolConstants.COMMAND_CONFIG_MEMORY:
                        case RCProtocolConstants.COMMAND_RSSI:
                        case RCProtocolConstants.COMMAND_READ:
                            // For these reads, a trigger at index 0 means no content came before
                            // it, so it counts as wrong content. Otherwise the reply is trimmed
                            // with Subarray starting at index 0 and using pos + 1.
                            if (pos > 0) {
                                response = ArrayOperation.Subarray(ref response, 0, pos + 1);
                                return response;
                            }
                            protocol.Error = Commander.Core.Protocol.Models.Constants.ProtocolErrors.ResponseContentWrong;
                            break;
                        case RCProtocolConstants.COMMAND_WRITE:
                        // Accepts writes and every other command only when the whole reply is the
                        // single prompt byte; anything else is flagged as wrong content.
                        default:
                            if (response.Length == 1
                            && response[0].Equals(RCProtocolConstants.TRIGGER_PROMT)) {
                                return response;
                            }
                            protocol.Error = Commander.Core.Protocol.Models.Constants.ProtocolErrors.ResponseContentWrong;
                            break;
                    }
                }
                return null;
            }

            /// <summary>
            /// Acts only while protocol.DeviceType is unset, and only on a reply to the
            /// configuration-memory command longer than 60 bytes, so the device type is learned
            /// once.
            /// </summary>
            public static void UpdateTriggerPosition(ProtocolBytesObject protocol, Byte[] response, Byte[] request) {
                if (response == null || request == null || request.Length < 1) {
                    return;
                }
                if (request[0] == RCProtocolConstants.COMMAND_CONFIG_MEMORY) {
                    if (protocol.DeviceType == null || protocol.DeviceType.Length < 1) {
                        if (response.Length > 60) {
                            Byte[] content;
                            // Takes content with ArrayOperation.Remove at offset 60 and, if it
                            // does not start with 'R' 'C' and the reply is longer than 137 bytes,
                            // again at offset 137.
                            content = ArrayOperation.Remove(ref response, 0, 60);
                            if (content[0] != RCProtocolConstants.CHARACTER_R 
                            ||  content[1] != RCProtocolConstants.CHARACTER_C) {
                                if (response.Length > 137) {
                                    content = ArrayOperation.Remove(ref response, 0, 137);
                                }
                            }
                            if (content[0] == RCProtocolConstants.CHARACTER_R 
                            &&  content[1] == RCProtocolConstants.CHARACTER_C) {
                                // Takes the device name up to the first comma and compares it as
                                // UTF-8 text. Names not listed leave DeviceType and
                                // TriggerPosition unchanged.
                                Int32 pos = ArrayOperation.IndexOf(ref content, RCProtocolConstants.CHARACTER_COMMA);
                                if (pos > -1) {
                                    content = ArrayOperation.Subarray(ref content, 0, pos);
                                    switch (System.Text.Encoding.UTF8.GetString(content, 0, content.Length)) {
                                        case RCProtocolConstants.DEVICE_RC1740HP_RC232:
                                        case RCProtocolConstants.DEVICE_RC1780HP_RC232:
                                            protocol.DeviceType = content;
                                            // The positions 256 and 128 are one more than the 255
                                            // and 127 memory lengths in RCProtocolConstants.
                                            protocol.TriggerPosition = 256;
                                            break;
                                        case RCProtocolConstants.DEVICE_RC1190HP_RC232:
                                        case RCProtocolConstants.DEVICE_RC1190HP_TM:
                                        case RCProtocolConstants.DEVICE_RC2500HP_RC232:
                                        case RCProtocolConstants.DEVICE_RC1740HP_TM:
                                        case RCProtocolConstants.DEVICE_RC1780HP_TM:
                                            protocol.DeviceType = content;
                                            protocol.TriggerPosition = 128;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
