-- Stand-in for the company's Oracle schemas: the databases and tables that the project's SQL
-- (and the stand-in backend server, stubs/Server) reads and writes, for a MariaDB server started
-- with --lower-case-table-names=1 and used in Oracle mode (SET SQL_MODE='ORACLE' per connection).
-- No data rows: tests insert their own. Loaded by start.sh on every start, so everything here is
-- idempotent (IF NOT EXISTS / OR REPLACE). Remove stubs/db/data to rebuild from scratch.
--
-- Databases: jnetwlms (the backend's own, behind stubs/Server), jnettms and jnetfba (read across
-- schemas by Rpt), pay (Pay) and rpt (where Rpt connections land; its SQL names other schemas);
-- dwms, dwmsvova and jnetmi, empty, for the report dictionary's connections of those names; and
-- kingdee and kingdee_external, the Kingdee SQL Server databases behind stubs/SqlServer.

CREATE DATABASE IF NOT EXISTS jnetwlms CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS jnettms CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS jnetfba CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS pay CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS rpt CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS dwms CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS dwmsvova CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS jnetmi CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS kingdee CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS kingdee_external CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;

-- ---------------------------------------------------------------------------------------------
-- jnetwlms: organizations, roles, permissions, users, settings, clients, depots, orders
-- ---------------------------------------------------------------------------------------------
USE jnetwlms;

CREATE TABLE IF NOT EXISTS t_organization
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(200) NOT NULL,
    alias VARCHAR(200),
    type INT NOT NULL,
    address VARCHAR(500),
    contact VARCHAR(100),
    phone VARCHAR(50),
    status INT NOT NULL DEFAULT 1,
    memo VARCHAR(1000),
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- permission: the role's permission codes (t_permition.code) joined by commas.
CREATE TABLE IF NOT EXISTS t_role
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(200) NOT NULL,
    description VARCHAR(1000),
    permission TEXT,
    status INT NOT NULL DEFAULT 1,
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- pcode: the parent permission's code; top-level permissions have pcode 'ROOT'.
CREATE TABLE IF NOT EXISTS t_permition
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    code VARCHAR(100) NOT NULL UNIQUE,
    name VARCHAR(200) NOT NULL,
    description VARCHAR(1000),
    pcode VARCHAR(100),
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Sign-in accounts for the backend's /login; password as stored text.
CREATE TABLE IF NOT EXISTS t_user
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    account VARCHAR(100) NOT NULL UNIQUE,
    password VARCHAR(200) NOT NULL,
    name VARCHAR(200),
    organization_id BIGINT,
    role_id BIGINT,
    status INT NOT NULL DEFAULT 1,
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Settings by key, e.g. key 'transfernum.rule' with value 'pattern→replacement'.
CREATE TABLE IF NOT EXISTS t_config
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    `key` VARCHAR(200) NOT NULL,
    value VARCHAR(2000),
    description VARCHAR(1000)
);

CREATE TABLE IF NOT EXISTS t_client
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    code VARCHAR(100),
    name VARCHAR(200),
    type VARCHAR(20),
    status INT,
    source INT,
    billing_mode VARCHAR(20),
    contact VARCHAR(100),
    phone VARCHAR(50),
    address VARCHAR(500),
    organization_id BIGINT,
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- The program's depot list (W.Client.Models.TheDepot: name, code, status, country).
CREATE TABLE IF NOT EXISTS t_depot
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    code VARCHAR(100) NOT NULL,
    name VARCHAR(200) NOT NULL,
    status VARCHAR(20),
    country VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS t_service_provider
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(200) NOT NULL
);

-- Outbound orders. Number columns the batch edit matches on (NumberType, as the program's
-- matching-method list: 0 waybill number, 1 transfer number, 2 reference number): waybill_num,
-- transport_num, reference_no. Columns it sets (Field, the Lang.Enum.OrderEditField.1 to 8 texts):
-- 1 pieces, 2 weight, 3 transport_num, 4 channel, 5 dest_country, 6 reference_no, 7 memo,
-- 8 service_provider.
CREATE TABLE IF NOT EXISTS t_sendout_order
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    waybill_num VARCHAR(100),
    transport_num VARCHAR(100),
    reference_no VARCHAR(100),
    amount DECIMAL(18, 2),
    pieces INT,
    weight DECIMAL(18, 3),
    channel VARCHAR(100),
    dest_country VARCHAR(100),
    service_provider VARCHAR(200),
    memo VARCHAR(1000),
    receiver_city VARCHAR(200),
    sign_date DATETIME,
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY ix_sendout_waybill (waybill_num),
    KEY ix_sendout_transport (transport_num),
    KEY ix_sendout_reference (reference_no)
);

-- ---------------------------------------------------------------------------------------------
-- jnettms, jnetfba: the service providers that Rpt reads across schemas
-- ---------------------------------------------------------------------------------------------
CREATE TABLE IF NOT EXISTS jnettms.t_service_provider
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(200) NOT NULL
);

CREATE TABLE IF NOT EXISTS jnetfba.t_service_provider
(
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(200) NOT NULL
);

-- ---------------------------------------------------------------------------------------------
-- pay: accounts and their links to Kingdee customer records
-- ---------------------------------------------------------------------------------------------
-- pid: the parent account; top-level accounts have none.
CREATE TABLE IF NOT EXISTS pay.t_account
(
    auth_id BIGINT AUTO_INCREMENT PRIMARY KEY,
    pid BIGINT,
    account VARCHAR(200),
    name VARCHAR(200),
    create_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS pay.t_account_kingdee
(
    auth_id BIGINT NOT NULL,
    account VARCHAR(200),
    name VARCHAR(200),
    fitemid VARCHAR(100),
    fnumber VARCHAR(100),
    fname VARCHAR(200),
    create_user VARCHAR(100),
    create_date DATETIME,
    KEY ix_kingdee_auth (auth_id)
);

-- ---------------------------------------------------------------------------------------------
-- to_date(text, format): Oracle's conversion for the format elements the SQL uses (YYYY, MM,
-- DD, HH24, HH12, HH, MI, SS and literal separators). An unqualified call resolves in the
-- current database, so every database the SQL runs in gets its own copy.
-- ---------------------------------------------------------------------------------------------
DELIMITER //

CREATE OR REPLACE FUNCTION jnetwlms.to_date(p_text VARCHAR(100), p_format VARCHAR(100))
RETURNS DATETIME DETERMINISTIC
BEGIN
    DECLARE v_format VARCHAR(200);
    DECLARE v_result DATETIME;
    DECLARE v_message VARCHAR(300);
    IF p_text IS NULL THEN
        RETURN NULL;
    END IF;
    SET v_format = UPPER(p_format);
    SET v_format = REPLACE(v_format, 'YYYY', '%Y');
    SET v_format = REPLACE(v_format, 'MM', '%m');
    SET v_format = REPLACE(v_format, 'DD', '%d');
    SET v_format = REPLACE(v_format, 'HH24', '%H');
    SET v_format = REPLACE(v_format, 'HH12', '%h');
    SET v_format = REPLACE(v_format, 'HH', '%h');
    SET v_format = REPLACE(v_format, 'MI', '%i');
    SET v_format = REPLACE(v_format, 'SS', '%s');
    SET v_result = STR_TO_DATE(p_text, v_format);
    IF v_result IS NULL THEN
        SET v_message = CONCAT('to_date: ''', p_text, ''' does not match format ''', p_format, '''');
        SIGNAL SQLSTATE '22007' SET MESSAGE_TEXT = v_message;
    END IF;
    RETURN v_result;
END//

DELIMITER ;

CREATE OR REPLACE FUNCTION jnettms.to_date(p_text VARCHAR(100), p_format VARCHAR(100))
RETURNS DATETIME DETERMINISTIC
RETURN jnetwlms.to_date(p_text, p_format);

CREATE OR REPLACE FUNCTION jnetfba.to_date(p_text VARCHAR(100), p_format VARCHAR(100))
RETURNS DATETIME DETERMINISTIC
RETURN jnetwlms.to_date(p_text, p_format);

CREATE OR REPLACE FUNCTION pay.to_date(p_text VARCHAR(100), p_format VARCHAR(100))
RETURNS DATETIME DETERMINISTIC
RETURN jnetwlms.to_date(p_text, p_format);

CREATE OR REPLACE FUNCTION rpt.to_date(p_text VARCHAR(100), p_format VARCHAR(100))
RETURNS DATETIME DETERMINISTIC
RETURN jnetwlms.to_date(p_text, p_format);

-- ---------------------------------------------------------------------------------------------
-- kingdee and kingdee_external (through stubs/SqlServer, not in Oracle mode): vouchers
-- (JDDataPage) and the customers that the manual match looks up by FName (JDPageMatchWindow)
-- ---------------------------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS kingdee.t_Voucher
(
    ID INT AUTO_INCREMENT PRIMARY KEY,
    FDate DATETIME NOT NULL,
    FYear INT,
    FPeriod INT,
    FNumber INT,
    FExplanation VARCHAR(500),
    FDebitTotal DECIMAL(18, 2),
    FCreditTotal DECIMAL(18, 2),
    FPreparer VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS kingdee.T_item
(
    FItemID INT AUTO_INCREMENT PRIMARY KEY,
    FItemClassID INT,
    FNumber VARCHAR(100) NOT NULL,
    FName VARCHAR(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS kingdee_external.t_Voucher LIKE kingdee.t_Voucher;
CREATE TABLE IF NOT EXISTS kingdee_external.T_item LIKE kingdee.T_item;
