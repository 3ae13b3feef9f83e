// The nation-skill sale's error codes are server error codes: NetResponse.errorCode() gives them as
// MB_NETWORK_HTTP_ERROR, which holds the MTOS_ERRORCODE_* members.
global using eMTOS_ERRORCODE = MB_NETWORK_HTTP_ERROR;
